/*
 * Sends an order state change as a single UpdateOrderStateInfo object to the updateOrderStateV2
 * SOAP operation and returns the OrderResultInfo reply. Unlike updateOrderState, this version
 * gives the caller a result object to examine. ErrorInfo is registered with SoapInclude so that
 * error entries inside that reply can be deserialized.
 */
namespace Galritec.Partner.RennoDex.Order {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateOrderStateV2SEIBinding", Namespace="http://www.atg.com/webservices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ErrorInfo))]
    public class UpdateOrderServiceV2 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        public UpdateOrderServiceV2(string serverAddress) {
            // This path has no integracaoAtgGalritec segment.
            base.Url = string.Format("http://{0}/updateOrderStateV2/updateOrderStateV2/updateOrderStateV2", serverAddress);
            base.Timeout = 30000;
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public OrderResultInfo updateOrderStateV2(UpdateOrderStateInfo orderInfo) {
            try
            {
                // The whole request object travels as the one RPC parameter, and the serializer
                // writes its members according to that type's SOAP mapping.
                object[] results = this.Invoke("updateOrderStateV2", new object[] {
                        orderInfo});
                // A nil reply becomes null here, so callers check the result before reading it.
                return ((OrderResultInfo)(results[0]));
            }
            catch (Exception originalEx)
            {
                // Wrapping hides the original exception type. Callers find the SOAP fault or
                // network error in InnerException.
                throw new Exception("Erro no método ATG updateOrderStateV2.", originalEx);
            }
        }
    }
}
