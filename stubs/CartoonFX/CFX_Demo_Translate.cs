// Stand-in for Cartoon FX's CFX_Demo_Translate: a component that moves an effect in the asset's
// demo scene; src only disables it.
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour { }
