/*
 * Fetches a single SKU from the remote getSku SOAP operation. It returns the SkuInfo type declared
 * next to ProductService in this namespace. The constructor sets the URL and a 30-second timeout.
 * getSku sends one id, casts the first result, and wraps any failure in a plain Exception with the
 * cause as InnerException.
 */
namespace Galritec.Partner.RennoDex.Product {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;

    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="GetSkuSEIBinding", Namespace="http://www.atg.com/webservices")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(ErrorInfo))]
    public class SkuService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public SkuService(string serverAddress) {
            base.Url = string.Format("http://{0}/integracaoAtgGalritec/getSku/getSku/getSku", serverAddress);
            base.Timeout = 30000;
        }
        
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("", RequestNamespace="http://www.atg.com/webservices", ResponseNamespace="http://www.atg.com/webservices")]
        [return: System.Xml.Serialization.SoapElementAttribute("return")]
        public SkuInfo getSku(string skuId) {
            try
            {
                object[] results = this.Invoke("getSku", new object[] {
                        skuId});
                // SkuInfo carries its own errorInfo array, so a non-null result can still describe
                // an error, and a nil reply arrives as null.
                return ((SkuInfo)(results[0]));
            }
            catch (Exception originalEx)
            {
                throw new Exception("Erro no método ATG integracaoAtgGalritec/getSku.", originalEx);
            }
        }
    }
}
