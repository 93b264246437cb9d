using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace VMRClient_V2.VMRService
{
    /// <summary>
    /// Web reference proxy for the VMR web service; the URL comes from the settings.
    /// </summary>
    [WebServiceBinding(Name = "Service1Soap", Namespace = "http://tempuri.org/")]
    public class Service1 : SoapHttpClientProtocol
    {
        public Service1()
        {
            this.Url = Properties.Settings.Default.VMRClient_V2_VMRService_Service1;
        }

        /// <summary>Registers one application and returns its new number.</summary>
        [SoapDocumentMethod("http://tempuri.org/RegisterNewApplication", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public int RegisterNewApplication(int clientID, string appNo, int pageCount, DateTime dateReceived, string barcode, int amendment)
        {
            object[] results = this.Invoke("RegisterNewApplication", new object[] { clientID, appNo, pageCount, dateReceived, barcode, amendment });
            return (int)results[0];
        }
    }
}
