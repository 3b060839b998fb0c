using System.Security.Cryptography.X509Certificates;

namespace Newtonsoft.Json.Schema
{
    /// <summary>
    /// JSON schema validation event handler.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="ValidationEventArgs"/> instance containing the validation event data.</param>
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);

     
}
