/*
 * Fetches one order from the remote getOrderById SOAP operation over HTTP. The constructor sets
 * the endpoint URL and a 30-second timeout, so an instance can be called as soon as it exists.
 * getOrderById sends orderId and siteId as RPC parameters and casts the first result to OrderInfo.
 * The SoapInclude list registers the nested types the order reply may carry, so the serializer can
 * map them when it reads the response.
 */
namespace Galritec.Partner.RennoDex.Order {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GetOrderByIdSEIBinding", Namespace="http://www.atg.com/webservices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(TimelineInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ShippingGroupInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(PaymentGroupInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MundipaggCreditCardInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MundipaggBoletoInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(MundipaggInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ExtraParamsInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(PoloCustomDataInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(PocketCustomDataInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(CustomDataInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(CommerceItemInfo))]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(PricingAdjustmentInfo))]
    public class GetOrderService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public GetOrderService(string serverAddress) {
            // This path has no integracaoAtgGalritec prefix, unlike the catalog and shipping
            // clients. So serverAddress here may need to include that base segment.
            base.Url = string.Format("http://{0}/getOrderById/getOrderById/getOrderById", serverAddress);
            // Timeout is in milliseconds, so 30000 gives the whole request 30 seconds before it
            // fails.
            base.Timeout = 30000;
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public OrderInfo getOrderById(string orderId, string siteId) {
            try
            {
                // Invoke pairs these values with this method's parameters by position, so
                // reordering the array would send each value under the other parameter's name.
                object[] results = this.Invoke("getOrderById", new object[] {
                        orderId,
                        siteId});
                // results[0] holds the return element. A nil return comes through the cast as
                // null. A reply of another type raises InvalidCastException, which the catch below
                // wraps.
                return ((OrderInfo)(results[0]));
            }
            catch(Exception e)
            {
                // Every failure, including timeouts, SOAP faults and cast errors, is rethrown as a
                // plain Exception with the original as InnerException, so callers must inspect
                // InnerException to tell the failures apart.
                throw new Exception("Erro no método ATG getOrderById.", e);
            }
        }
    }
}
