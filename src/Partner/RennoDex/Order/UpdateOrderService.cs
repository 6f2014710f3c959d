/*
 * Sends an order's new state to the remote updateOrderState SOAP operation, using the endpoint and
 * the 30-second timeout set by the constructor. The operation declares no return value, so success
 * means only that Invoke raised no exception. Any failure is rethrown as a plain Exception whose
 * InnerException holds the cause.
 */
namespace Galritec.Partner.RennoDex.Order {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateOrderStateSEIBinding", Namespace="http://www.atg.com/webservices")]
    public class UpdateOrderService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public UpdateOrderService(string serverAddress) {
            // Like getOrderById, this path has no integracaoAtgGalritec segment.
            base.Url = string.Format("http://{0}/updateOrderState/updateOrderState/updateOrderState", serverAddress);
            base.Timeout = 30000;
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        public void updateOrderState(string orderId, string state, string siteId) {
            try
            {
                // The results array is ignored because the operation returns nothing. orderId,
                // state and siteId map onto the parameters by position.
                this.Invoke("updateOrderState", new object[] {
                        orderId,
                        state,
                        siteId});
            }
            catch (Exception c)
            {
                throw new Exception("Erro no método ATG updateOrderState.", c);
            }
        }
    }
}
