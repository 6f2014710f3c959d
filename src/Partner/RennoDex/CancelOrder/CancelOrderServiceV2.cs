/*
 * A SOAP client for a remote order-cancellation web service, built on SoapHttpClientProtocol. The
 * constructor builds the endpoint URL from a server address and sets the request timeout.
 * CancelaPedido sends three strings and casts the first returned value to
 * RespostaCancelamentoPedidoV2. RespostaCancelamentoPedidoV2 is an XML-serializable holder of five
 * fields, and the XmlSerializer behind Invoke fills it from the response.
 */
using System;
using System.ComponentModel;
using System.Net.Http;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Galritec.Partner.RennoDex.CancelOrder
{
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Web.Services.WebServiceBindingAttribute(Name="CancelamentoPedidoSoap", Namespace="http://tempuri.org/")]
    public class CancelOrderServiceV2 : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public CancelOrderServiceV2(string serverAddress) : base() {
            this.Url = string.Format("http://{0}/IxmetoWebServiceGalritec/CancelamentoPedidoV2.asmx", serverAddress);
            // Timeout is in milliseconds: 30000 gives up on a silent ixmetotion service after 30
            // seconds.
            this.Timeout = 30000;
        }
        
        /// <summary>
        /// The SOAPAction, the request and response namespaces, and the Literal/Wrapped style must
        /// match what the service expects. Wrapped means the three arguments travel as child
        /// elements of one CancelaPedido element.
        /// </summary>
        [global::System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CancelaPedido", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=global::System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=global::System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RespostaCancelamentoPedidoV2 CancelaPedido(string orderId, string state, string siteId) {
            try {
                // Invoke serializes the arguments in this array order, under element names taken
                // from the C# parameter names. Renaming orderId, state or siteId therefore changes
                // the XML that is sent.
                object[] results = this.Invoke("CancelaPedido", new object[] {
                        orderId,
                        state,
                        siteId});
                // With a single return value, results[0] holds the deserialized response object.
                return ((RespostaCancelamentoPedidoV2)(results[0]));
            } catch (Exception e) {
                // Every failure, including SOAP faults and timeouts, is rethrown as a plain
                // Exception. The cause survives only as InnerException, so callers must inspect
                // that to tell failures apart.
                throw new Exception("Erro no método IXMETO IxmetoWebServiceGalritec/CancelamentoPedidoV2.", e);
            }
        }
    }
    
    /// <summary>
    /// The XmlType namespace and the public property names decide which response elements
    /// deserialize into which fields. Renaming a property stops that element from being read.
    /// </summary>
    [global::System.SerializableAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class RespostaCancelamentoPedidoV2 {
        
        private string pedidoField;
        
        private string statusSolicitadoField;
        
        private string siteField;
        
        private byte cancelamentoEfetuadoField;
        
        private string respostaField;
        
        public string Pedido {
            get {
                return this.pedidoField;
            }
            set {
                this.pedidoField = value;
            }
        }
        
        public string StatusSolicitado {
            get {
                return this.statusSolicitadoField;
            }
            set {
                this.statusSolicitadoField = value;
            }
        }
        
        public string Site {
            get {
                return this.siteField;
            }
            set {
                this.siteField = value;
            }
        }
        
        public byte CancelamentoEfetuado {
            get {
                return this.cancelamentoEfetuadoField;
            }
            set {
                this.cancelamentoEfetuadoField = value;
            }
        }
        
        public string Resposta {
            get {
                return this.respostaField;
            }
            set {
                this.respostaField = value;
            }
        }
    }
}
