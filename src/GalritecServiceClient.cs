namespace Galritec
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using Client;
    using Client.Framework;
    using Model;
    using Galritec.Callback;
    using Galritec.Model.Loyalty;
    using Callback.SalesmanApp;

    /// <summary>
    /// Interface de integração com o micro serviço Conecta
    /// </summary>
    public class GalritecServiceClient
    {
        #region Variables
        /// <summary>
        /// Conexão
        /// </summary>
        private HttpClient _Http;

        /// <summary>
        /// Token
        /// </summary>
        private TokenResult _token = new TokenResult();
        /// <summary>
        /// Gerenciador do token
        /// </summary>
        private TokenMananger tokenMananger;

        /// <summary>
        /// Número da tentativa atual
        /// </summary>
        private int _attempt = 1;

        /// <summary>
        /// Limitador de tentativas
        /// </summary>
        public readonly int _maxRetries;

        /// <summary>
        /// Último resultado recebido
        /// </summary>
        private string _lastResultText = String.Empty;

        /// <summary>
        /// Resultado recebido
        /// </summary>
        private string _resultText = String.Empty;

        /// <summary>
        /// Url alternativa caso seja uma API diferente
        /// </summary>
        private String _Url;
        #endregion

        #region Metodos_

        /// <summary>
        /// Obtém o status do cliente
        /// </summary>
        /// <returns>Retorna o status do cliente</returns>
        public GetSettingsResult Ping(String clientId
            , string clientVersion
            , int revision
            , Boolean offline)
        {
            #region Chamada_

            // None of the values are URL-encoded. Text containing & or = changes the query.
            // offline is formatted as "True" or "False".
            String[] parameters = new String[] {
                String.Format("clientId={0}",clientId),
                String.Format("clientVersion={0}",clientVersion),
                String.Format("revision={0}",revision),
                String.Format("offline={0}",offline)
                
            };

            return GetAsync<GetSettingsResult>(String.Format("api/posdata/Ping?{0}", String.Join("&", parameters)));
            #endregion
        }

        /// <summary>
        /// Obtém o status do cliente
        /// </summary>
        /// <returns>Retorna o status do cliente</returns>
        public GetSettingsResult GetSettings(String clientId
            , string clientVersion
            , string storeCode
            , string terminalCode
            , string appName
            , string sourcePos
            , int revision
            , int databaseSize)
        {
            #region Chamada_
            // If WMI is unavailable or access is denied, osVersion is sent as an empty string and
            // GetSettings still proceeds.
            String osVersion = "";

            try
            {
                using (var mos = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                using (var results = mos.Get())
                foreach (System.Management.ManagementObject mo in results)
                {
                    // When there are several results, the last one wins. A null CSDVersion leaves
                    // just the Caption, and the outer Trim removes the trailing space.
                    osVersion = (mo.GetPropertyValue("Caption").ToString().Trim() + " " + (mo.GetPropertyValue("CSDVersion") == null ? "" : mo.GetPropertyValue("CSDVersion").ToString().Trim())).Trim();
                    mo.Dispose();
                }
            }
            catch
            {
                // Erro catastrófico por conta de permissões insuficientes para obter as informações do Sistema Operacional
            }

            String[] parameters = new String[] {
                String.Format("clientId={0}",clientId),
                String.Format("clientVersion={0}",clientVersion),
                String.Format("storeCode={0}",storeCode),
                String.Format("terminalCode={0}",terminalCode),
                String.Format("appName={0}",appName),
                String.Format("sourcePos={0}",sourcePos),
                String.Format("osVersion={0}",osVersion.Trim()),
                String.Format("revision={0}",revision),
                String.Format("dbSize={0}",databaseSize)
            };

            return GetAsync<GetSettingsResult>(String.Format("api/posdata/GetSettings?{0}", String.Join("&", parameters)));
            #endregion
        }

        /// <summary>
        /// Retorna informações da conta pesquisada
        /// </summary>
        /// <param name="document">Documento do Cliente para consulta</param>
        /// <returns></returns>
        internal AvailableCampaignResult AvailableCampaignToCustomer(string document)
        {
            #region Chamada_

            return GetAsync<AvailableCampaignResult>(String.Format("api/mobileapp/AvailableCampaignToCustomer?document={0}", document));
            #endregion
        }

        /// <summary>
        /// Verifica se cliente esta desatualizado e pode ser preciso atualizar
        /// </summary>
        /// <param name="clientId">Identificador registrado do cliente no Galritec Server</param>
        /// <returns></returns>
        public int CheckSync(string clientId)
        {
            #region Chamada_
            return GetAsync<int>(String.Format("api/posdata/CheckSync?clientId={0}", clientId));
            #endregion
        }

        /// <summary>
        /// Inicia uma sincronização no servidor
        /// </summary>
        /// <param name="clientId">Identificador registrado do cliente no Galritec Server</param>
        /// <returns></returns>
        public int StartSync(string clientId)
        {
            #region Chamada_
            return GetAsync<int>(String.Format("api/posdata/StartSync?clientId={0}", clientId));
            #endregion
        }

        /// <summary>
        /// Inicia uma sincronização no servidor
        /// </summary>
        /// <param name="clientId">Identificador registrado do cliente no Galritec Server</param>
        /// <returns>Id do Log de Statistcs para controle no cliente</returns>
        public int StartSyncV2(string clientId)
        {
            #region Chamada_
            return GetAsync<int>(String.Format("api/posdata/StartSync?clientId={0}&operation=204", clientId));
            #endregion
        }

        /// <summary>
        /// Finaliza uma sincronização com o servidor
        /// </summary>
        /// <param name="clientId">Identificador registrado do cliente no Galritec Server</param>
        /// <param name="syncId">Identificador técnico da execução para a API</param>
        /// <returns>Id do Log de Statistcs para controle no cliente</returns>
        public int EndSync(string clientId, int syncId, Boolean success)
        {

            #region Chamada_
            return GetAsync<int>(String.Format("api/posdata/EndSync?clientId={0}&syncId={1}&success={2}", clientId, syncId, (success ? "true" : "false")));
            #endregion
        }

        /// <summary>
        /// Lista status da sincronização
        /// </summary>
        /// <param name="clientId">Identificador registrado do cliente no Galritec Server</param>
        /// <returns>Id do Log de Statistcs para controle no cliente</returns>
        public StatisticsStatusInfo StatusSync(string clientId, int id)
        {
            #region Chamada_
            return GetAsync<StatisticsStatusInfo>(String.Format("api/posdata/StatusSync?clientId={0}&id={1}", clientId, id));
            #endregion
        }

        /// <summary>
        /// Envia uma transacao para consulta de regras de fidelidade
        /// </summary>
        /// <param name="request">Request que deve ser enviado aos servidores em caso de consulta</param>
        /// <returns></returns>
        public ProgramTransactionResult SubmitTransaction(ProgramTransactionRequest request)
        {
            #region Chamada_

            return PostAsync<ProgramTransactionResult>(String.Format("api/posdata/SubmitTransaction"), request);
            #endregion
        }

        /// <summary>
        /// Envia uma venda para consulta de regras de fidelidade
        /// </summary>
        /// <param name="request">Request que deve ser enviado aos servidores em caso de consulta</param>
        /// <returns></returns>
        public SubmitSaleResult SubmitSale(SubmitSaleRequest request)
        {
            #region Chamada_

            return PostAsync<SubmitSaleResult>(String.Format("api/posdata/SubmitSale"), request);
            #endregion
        }

        /// <summary>
        /// Envia uma transacao para consulta de regras de fidelidade
        /// </summary>
        /// <param name="request">Request que deve ser enviado aos servidores em caso de consulta</param>
        /// <returns></returns>
        public StartSubmitTransactionResult StartSubmitTransaction(StartSubmitTransactionRequest request)
        {
            #region Chamada_

            return PostAsync<StartSubmitTransactionResult>(String.Format("api/posdata/StartSubmitTransaction"), request);
            #endregion
        }

        /// <summary>
        /// Envia uma transacao para consulta de regras de fidelidade
        /// </summary>
        /// <param name="request">Request que deve ser enviado aos servidores em caso de consulta</param>
        /// <returns></returns>
        public FinishSubmitTransactionResult FinishSubmitTransaction(FinishSubmitTransactionRequest request)
        {
            #region Chamada_

            return PostAsync<FinishSubmitTransactionResult>(String.Format("api/posdata/FinishSubmitTransaction"), request);
            #endregion
        }

        /// <summary>
        /// Excluir dados que não são mais utilizados, por estarem atualizados no SharedDatabase
        /// </summary>
        public int EndUpdateShared(string clientId)
        {
            #region Chamada_
            return GetAsync<int>(String.Format("api/posdata/EndUpdateShared?clientId={0}", clientId));
            #endregion
        }
        #endregion


        #region Fidelidade
        /// <summary>
        /// Obtém uma informação booleana do programa de fidelidade
        /// </summary>
        /// <param name="parameter">Descrição da informação</param>
        /// <returns></returns>
        public Boolean GetBooleanParameter(string parameter)
        {
            #region Chamada_

            return GetAsync<Boolean>(String.Format("api/fidelidade/GetBooleanParameter?parameter={0}", parameter));
            #endregion
        }

        /// <summary>
        /// Consulta informações do cliente de fidelidade
        /// </summary>
        /// <param name="documentoFidelidade">CPF do cliente nos programas de fidelidade</param>
        /// <param name="codigoLoja">Loja onde está sendo efetuada a consulta</param>
        /// <param name="codigoVendedor">Vendedor onde está sendo efetuada a consulta</param>
        /// <param name="consultaCompleta">Define se compras como crédito, pagamento de conta e descontos entraram no cálculo</param>
        /// <param name="retornaFinalidadesAceite">Retorna finalidades de aceite na consulta</param>
        /// <param name="categoriaVenda">Código da Categoria de venda</param>
        /// <returns></returns>
        public ConsultaClienteResult ConsultaCliente(String documentoFidelidade
            , String codigoLoja
            , string codigoVendedor = null
            , bool consultaCompleta = false
            , String categoria = ""
            , String numeroFidelidade = ""
            , bool considerarTransacoesPendentesSaldo = false
            , bool retornaFinalidadesAceite = false
            , string categoriaVenda = "")
        {
            #region Chamada_

            return GetAsync<ConsultaClienteResult>(String.Format("api/fidelidade/ConsultaCliente?documentoFidelidade={0}&codigoLoja={1}&codigoVendedor={2}&consultaCompleta={3}&categoria={4}&numeroFidelidade={5}&considerarTransacoesPendentesSaldo={6}&retornaFinalidadesAceite={7}&categoriaVenda={8}"
                , documentoFidelidade
                , codigoLoja
                , codigoVendedor
                , consultaCompleta.ToString()
                , categoria
                , numeroFidelidade
                , considerarTransacoesPendentesSaldo ? "true" : "false"
                , retornaFinalidadesAceite ? "true" : "false"
                , categoriaVenda));
            #endregion
        }
        
        /// <summary>
        /// Cadastra um cliente de fidelidade
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public CadastraClienteResult CadastraCliente(CadastraCliente operation)
        {
            #region Chamada_

            return PostAsync<CadastraClienteResult>(String.Format("api/fidelidade/CadastraCliente"), operation);
            #endregion
        }

        /// <summary>
        /// Atualiza os dados de contato do cliente
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public AtualizaContatoClienteResult AtualizaContatoCliente(AtualizaContatoClienteRequest operation)
        {
            #region Chamada_

            return PostAsync<AtualizaContatoClienteResult>(String.Format("api/fidelidade/AtualizaContatoCliente"), operation);
            #endregion
        }

        /// <summary>
        /// Envia token para o cliente como forma de adesão
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public EnviarTokenResult EnviarToken(EnviarTokenRequest operation)
        {
            #region Chamada_

            return PostAsync<EnviarTokenResult>(String.Format("api/fidelidade/EnviarToken"), operation);
            #endregion
        }

        /// <summary>
        /// Valida o token enviado ao cliente no processo de adesão
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public ValidarTokenResult ValidarToken(ValidarTokenRequest operation)
        {
            #region Chamada_

            return PostAsync<ValidarTokenResult>(String.Format("api/fidelidade/ValidarToken"), operation);
            #endregion
        }
        
        /// <summary>
        /// Consulta a lista de produtos na rede disponíveis para resgate do ponto para o cliente
        /// </summary>
        /// <param name="document"></param>
        /// <param name="storeCode"></param>
        /// <returns></returns>
        public LoyaltyProgramProductRedeemResult ConsultaProdutosResgataveis(string document, string storeCode, string saleCategory, DateTime date)
        {
            #region Chamada_

            // A DateTime.MinValue date means "now" in Brazil time. The "s" format gives, for
            // example, 2024-03-10T14:05:00.
            string consulta = (date == DateTime.MinValue ? DateTimeBrazil.Now : date).ToString("s", CultureInfo.InvariantCulture); // Deve usar o formato ISO 8601 sem partes decimais (preferencialmente), como requerido pelo WebService

            return GetAsync<LoyaltyProgramProductRedeemResult>(String.Format(@"api/fidelidade/ConsultaProdutosResgataveis?document={0}&storeCode={1}&saleCategory={2}&date={3}", document, storeCode, saleCategory, consulta));
            #endregion
        }

        /// <summary>
        /// Retorna informações do Extrato do programa de fidelidade
        /// </summary>
        /// <param name="documentoFidelidade">CPF do cliente nos programas de fidelidade</param>
        /// <param name="codigoLoja">Loja onde está sendo efetuada a consulta</param>
        /// <param name="codigoVendedor">Vendedor onde está sendo efetuada a consulta</param>
        /// <returns></returns>
        public ExtratoFidelidadeResult ExtratoFidelidade(String documentoFidelidade
            , String codigoLoja
            , string codigoVendedor = null)
        {
            #region Chamada_

            return GetAsync<ExtratoFidelidadeResult>(String.Format("api/fidelidade/ExtratoFidelidade?documentoFidelidade={0}&codigoLoja={1}&codigoVendedor={2}"
                                        , documentoFidelidade
                                        , codigoLoja
                                        , codigoVendedor));
            #endregion
        }

        

        /// <summary>
        /// Retorna informações do Extrato de campanhas do programa de fidelidade
        /// </summary>
        /// <param name="documentoFidelidade">CPF do cliente nos programas de fidelidade</param>
        /// <returns></returns>
        public ExtratoCampanhaResult ExtratoCampanha(String documentoFidelidade)
        {
            #region Chamada_

            return GetAsync<ExtratoCampanhaResult>(String.Format("api/fidelidade/ExtratoCampanha?documentoFidelidade={0}", documentoFidelidade));
            #endregion
        }

        /// <summary>
        /// Adesão ao programa de fidelidade
        /// </summary>
        /// <param name="documentoFidelidade">Documento do cliente que deseja aderir ao programa</param>
        /// <param name="codigoLoja">Código da loja que está solicitando a adesão</param>
        /// <returns></returns>
        public AdesaoProgramaResult AdesaoPrograma(String documentoFidelidade, String codigoLoja = null)
        {
            #region Chamada_

            return GetAsync<AdesaoProgramaResult>(String.Format("api/fidelidade/AdesaoPrograma?documentoFidelidade={0}&codigoLoja={1}",
                                                                documentoFidelidade,
                                                                codigoLoja));
            #endregion
        }

        /// <summary>
        /// Confirmar a atualização de cadastro
        /// </summary>
        /// <param name="documentoFidelidade">Documento do cliente que estava atualizando cadastro</param>
        /// <param name="codigoLoja">Código da loja que está atualizando o cadastro</param>
        /// <returns></returns>
        public ConfirmaOperacaoResult ConfirmaAtualizacaoCadastro(String documentoFidelidade, String codigoLoja = null)
        {
            #region Chamada_

            return GetAsync<ConfirmaOperacaoResult>(String.Format("api/fidelidade/ConfirmaAtualizacaoCadastro?documentoFidelidade={0}&codigoLoja={1}",
                documentoFidelidade,
                codigoLoja));
            #endregion
        }

        /// <summary>
        /// Valida o token do aplicativo para o cliente
        /// </summary>
        /// <param name="documentoFidelidade">Documento do cliente</param>
        /// <param name="token">Codigo do token</param>
        /// <returns></returns>
        public ValidaTokenAppResult ValidaTokenApp(String documentoFidelidade, String token)
        {
            #region Chamada_

            return GetAsync<ValidaTokenAppResult>(String.Format("api/fidelidade/ValidaTokenApp?documentoFidelidade={0}&token={1}",
                documentoFidelidade,
                token));
            #endregion
        }

        /// <summary>
        /// Valida o PIN do cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult ValidateCustomerPin(SetCustomerPinRequest request)
        {
            #region Chamada_

            return PostAsync<GalritecApiResult>(String.Format("api/fidelidade/ValidateCustomerPin"), request);
            #endregion
        }

        /// <summary>
        /// Define/cria o PIN do cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult SetCustomerPin(SetCustomerPinRequest request)
        {
            #region Chamada_

            return PostAsync<GalritecApiResult>(String.Format("api/fidelidade/SetCustomerPin"), request);
            #endregion
        }

        /// <summary>
        /// Consulta as campanhas disponíveis para um cliente de fidelidade
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public ConsultaCampanhaResult ConsultaCampanha(ConsultaCampanha operation)
        {
            #region Chamada_

            return PostAsync<ConsultaCampanhaResult>(String.Format("api/fidelidade/ConsultaCampanha"), operation);
            #endregion
        }

        /// <summary>
        /// Consulta validade do PromoCode
        /// </summary>
        /// <param name="request">Codigo do PromoCode</param>
        /// <returns></returns>
        public ConsultaPromoCodeResult ConsultaPromoCode(ConsultaPromoCode request)
        {
            #region Chamada_

            return PostAsync<ConsultaPromoCodeResult>(String.Format("api/fidelidade/ConsultaPromoCode"), request);
            #endregion
        }
        /// <summary>
        /// Consulta nota para efetuar remarcação
        /// </summary>
        /// <param name="request">Codigo da nota</param>
        /// <returns></returns>
        public ConsultaRemarcacaoResult ConsultaRemarcacao(ConsultaRemarcacao request)
        {
            #region Chamada_

            return PostAsync<ConsultaRemarcacaoResult>(String.Format("api/fidelidade/ConsultaRemarcacao"), request);
            #endregion
        }
        /// <summary>
        /// Envia informações do vendedor por terceiro
        /// </summary>
        /// <param name="request">Objeto com info de venda</param>
        /// <returns></returns>
        public GalritecApiResult UploadSalesman(UploadSalesmanRequest request)
        {
            #region Chamada_

            return PostAsync<GalritecApiResult>(String.Format("api/fidelidade/UploadSalesman"), request);
            #endregion
        }

        /// <summary>
        /// Valida o valor de resgate para uma operação de fidelidade
        /// </summary>
        /// <param name="operation">Operação com os dados do resgate</param>
        /// <returns></returns>
        public VerifyRedeemTokenResult VerifyRedeemValue(ProcessaOperacao operation)
        {
            #region Chamada_

            return PostAsync<VerifyRedeemTokenResult>(String.Format("api/fidelidade/VerifyRedeemValue"), operation);
            #endregion
        }
        /// <summary>
        /// Valida o token de resgate para uma quantidade de pontos. Se o token não é passado, apenas retorna o valor em dinheiro dos pontos
        /// </summary>
        /// <param name="customerDocument">Documento do cliente</param>
        /// <param name="storeCode">Código da loja (filial)</param>
        /// <param name="points">Pontos que deseja resgatar</param>
        /// <param name="token">Token para a validação</param>
        /// <param name="transactionNumber">Número da transação. Esse número tem de ser único pois é associado ao token enviado para o cliente para validar a operação</param>
        /// <returns></returns>
        public VerifyRedeemTokenResult VerifyRedeemToken(string customerDocument, string storeCode, int points, string token, string transactionNumber)
        {
            #region Chamada_

            return GetAsync<VerifyRedeemTokenResult>(String.Format("api/fidelidade/VerifyRedeemToken?customerDocument={0}&storeCode={1}&points={2}&token={3}&transactionNumber={4}",
                customerDocument, storeCode, points, token, transactionNumber));
            #endregion
        }

        /// <summary>
        /// Envia um token por SMS para validar a operação. 
        /// </summary>
        /// <param name="customerDocument">Documento do cliente</param>
        /// <param name="storeCode">Código da loja (filial)</param>
        /// <param name="phoneNumber">Telefone do cliente para envio do token, se passar nulo ele enviará para o número cadastrado no conecta</param>
        /// <param name="transactionNumber">Número da transação. Esse número tem de ser único pois é associado ao token enviado para o cliente para validar a operação</param>
        /// <returns></returns>
        public GalritecApiResult SendSmsToken(string customerDocument, string storeCode, string phoneNumber, string transactionNumber)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/fidelidade/SendSmsToken?customerDocument={0}&storeCode={1}&phoneNumber={2}&transactionNumber={3}",
                customerDocument, storeCode, phoneNumber, transactionNumber));
            #endregion
        }

        /// <summary>
        /// Confirma uma operação no programa de fidelidade/créditos de acordo com a configuração da loja
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public ProcessaOperacaoResult ProcessaOperacao(ProcessaOperacao operation)
        {
            #region Chamada_

            return PostAsync<ProcessaOperacaoResult>(String.Format("api/fidelidade/ProcessaOperacao"), operation);
            #endregion
        }

        /// <summary>
        /// Cancela uma operação no programa de fidelidade
        /// </summary>
        /// <param name="codigoLoja">Loja/Filial onde a operação original ocorreu</param>
        /// <param name="nsu">NSU onde a operação original foi registrada</param>
        /// <param name="motivoCancelamento">Motivo do cancelamento da operação</param>
        /// <param name="numeroVenda">Número da venda original</param>
        /// <param name="dataVenda">Data da venda original</param>
        /// <returns></returns>
        public CancelaOperacaoResult CancelaOperacao(string codigoLoja
            , string nsu
            , string motivoCancelamento = null
            , string numeroVenda = null
            , DateTime? dataVenda = null)
        {
            #region Chamada_

            // dataVenda is added only when it has a value, as yyyyMMdd, for example 20240310. The
            // other optional values are sent as empty parameters.
            return GetAsync<CancelaOperacaoResult>(String.Format("api/fidelidade/CancelaOperacao?codigoLoja={0}&nsu={1}&motivoCancelamento={2}&numeroVenda={3}{4}"
                        , codigoLoja
                        , nsu
                        , motivoCancelamento
                        , numeroVenda, dataVenda.HasValue ? "&dataVenda=" + dataVenda.Value.ToString("yyyyMMdd") : ""));
            #endregion
        }

        /// <summary>
        /// Confirma ou desfaz uma operação no programa de fidelidade
        /// </summary>
        /// <param name="codigoLoja">Loja/Filial onde a operação original ocorreu</param>
        /// <param name="nsu">NSU onde a operação original foi registrada</param>
        /// <param name="confirma">Caso a confirmação ou a desfazer da confirmação</param>
        /// <param name="saleNumber">Número da venda</param>
        /// <returns></returns>
        public ConfirmaOperacaoResult ConfirmaOperacao(string codigoLoja, string nsu, bool confirma, string saleNumber = null)
        {
            #region Chamada_

            return GetAsync<ConfirmaOperacaoResult>(String.Format("api/fidelidade/ConfirmaOperacao?codigoLoja={0}&nsu={1}&confirma={2}&saleNumber={3}"
                        , codigoLoja
                        , nsu
                        , confirma
                        , saleNumber));
            #endregion
        }

        /// <summary>
        /// Consulta as campanhas de um cliente de fidelidade
        /// </summary>
        /// <param name="documentoFidelidade"></param>
        public ConsultaCampanhaResult ConsultaClienteCampanha(string documentoFidelidade)
        {
            #region Chamada_

            return GetAsync<ConsultaCampanhaResult>(String.Format("api/fidelidade/ConsultaClienteCampanha?documentoFidelidade={0}",
                                                                documentoFidelidade));
            #endregion
        }


        /// <summary>
        /// Consulta as campanhas vencidas de um cliente de fidelidade
        /// </summary>
        /// <param name="documentoFidelidade"></param>
        public ConsultaCampanhaResult ConsultaClienteCampanhaVencida(string documentoFidelidade)
        {
            #region Chamada_

            return GetAsync<ConsultaCampanhaResult>(String.Format("api/fidelidade/ConsultaClienteCampanhaVencida?documentoFidelidade={0}",
                                                                documentoFidelidade));
            #endregion
        }

        /// <summary>
        /// Requisição para a API modificar uma venda
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult ModifySale(ModifySaleRequest request)
        {
            #region Chamada_

            return PostAsync<GalritecApiResult>(String.Format("api/fidelidade/ModifySale"), request);
            #endregion
        }

        #endregion

        #region Logging
        /// <summary>
        /// Requisição para a API incluir um log no servidor
        /// </summary>
        /// <param name="type"></param>
        /// <param name="severity"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public Boolean WriteLog(byte type, byte severity, string description)
        {
            #region Chamada_

            // While offline the log is dropped and false is returned, with no request and no
            // change to the online state.
            if (Program.Offline)
            {
                return false;
            }

            var logEntry = new
            {
                type,
                severity,
                description
            };

            return PostAsync<Boolean>(String.Format("api/logging/WriteLog"), logEntry);
            #endregion
        }

       

        #endregion

        #region Tailoring
        /// <summary>
        /// Lista os cortes disponíveis para produtos
        /// </summary>
        /// <returns></returns>
        public GetTailoringProductResult GetTailoringProduct()
        {
            #region Chamada_

            return GetAsync<GetTailoringProductResult>(String.Format("api/tailoring/GetTailoringProduct"));
            #endregion
        }

        /// <summary>
        /// Lista as customizações serviços e tratamentos
        /// </summary>
        /// <returns></returns>
        public GetTailoringServiceResult GetTailoringService()
        {
            #region Chamada_

            return GetAsync<GetTailoringServiceResult>(String.Format("api/tailoring/GetTailoringService"));
            #endregion
        }

        /// <summary>
        /// Envia o pedido caso a operação seja confirmada
        /// </summary>
        /// <param name="request"></param>
        public AddTailoringOrderResult AddTailoringOrder(AddTailoringOrderRequest request)
        {
            #region Chamada_

            return PostAsync<AddTailoringOrderResult>(String.Format("api/tailoring/AddTailoringOrder"), request);
            #endregion
        }

        /// <summary>
        /// Confirmar venda da personalização
        /// </summary>
        /// <param name="orderNumber">Numero do Pedido</param>
        /// <param name="confirm">Decisão do usuário sobre o pedido</param>
        /// <returns></returns>
        public ConfirmTailoringOrderResult ConfirmTailoringOrder(string orderNumber, bool confirm)
        {
            #region Chamada_

            return GetAsync<ConfirmTailoringOrderResult>(String.Format("api/tailoring/ConfirmTailoringOrder?orderNumber={0}&confirm={1}", orderNumber, confirm));
            #endregion
        }

        /// <summary>
        /// Cancela pedido em aberto
        /// </summary>
        /// <param name="orderNumber">Numero do Pedido</param>
        public CancelTailoringOrderResult CancelTailoringOrder(string orderNumber)
        {
            #region Chamada_

            return GetAsync<CancelTailoringOrderResult>(String.Format("api/tailoring/CancelTailoringOrder?orderNumber={0}", orderNumber));
            #endregion
        }

        /// <summary>
        /// Altera status do pedido em aberto
        /// </summary>
        /// <param name="request">Numero do Pedido e a Decisão</param>
        /// <returns></returns>
        public SetTailoringOrderStatusResult SetTailoringOrderStatus(SetTailoringOrderStatusRequest request)
        {
            #region Chamada_

            return PostAsync<SetTailoringOrderStatusResult>(String.Format("api/tailoring/SetTailoringOrderStatus"), request);
            #endregion
        }
        #endregion


        #region Service
        /// <summary>
        /// Lista as operadoras de telefonia disponíveis para a loja
        /// </summary>
        /// <returns></returns>
        public GetPhoneOperatorResult GetPhoneOperator(string storeCode, string state = "")
        {
            #region Chamada_

            return GetAsync<GetPhoneOperatorResult>(String.Format("api/service/GetPhoneOperator?storeCode={0}&state={1}", storeCode, state));
            #endregion
        }

        /// <summary>
        /// Consulta produtos do tipo serviço
        /// </summary>
        /// <returns></returns>
        public GetOperatorProductResult GetOperatorProduct(string operatorCode)
        {
            #region Chamada_

            return GetAsync<GetOperatorProductResult>(String.Format("api/service/GetOperatorProduct?operatorCode={0}", operatorCode));
            #endregion
        }

        /// <summary>
        /// Envia o pedido de recarga de celular
        /// </summary>
        /// <returns></returns>
        public RequestPhoneCreditResult RequestPhoneCredit(RequestPhoneCreditRequest request)
        {
            #region Chamada_

            return PostAsync<RequestPhoneCreditResult>(String.Format("api/service/RequestPhoneCredit"), request);
            #endregion
        }

        /// <summary>
        /// Confirmar venda da recarga
        /// </summary>
        /// <param name="creditId">Numero da recarga</param>
        /// <param name="confirm">Decisão do usuário sobre respectiva recarga</param>
        /// <returns></returns>
        public ConfirmPhoneCreditResult ConfirmPhoneCredit(int creditId, bool confirm)
        {
            #region Chamada_

            return GetAsync<ConfirmPhoneCreditResult>(String.Format("api/service/ConfirmPhoneCredit?creditId={0}&confirm={1}", creditId, confirm));
            #endregion
        }

        #endregion



        #region Mobile Scripter APP
        /// <summary>
        /// Consulta campanha elegiveis pelo documento
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public List<GalritecDocumentEligibleCampaign> CustomerEligibleCampaign(string document)
        {
            #region Chamada_

            return GetAsync<List<GalritecDocumentEligibleCampaign>>(String.Format("api/mobileapp/CustomerEligibleCampaign?document={0}", document));
            #endregion
        }

        #endregion

        #region VC Mais

        /// <summary>
        /// Inicia a operação de pagamento com VC Mais
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public VcMaisStartPaymentResult StartPayment(VcMaisStartPaymentRequest request)
        {
            #region Chamada_

            return PostAsync<VcMaisStartPaymentResult>(String.Format("api/vcmais/StartPayment"), request);
            #endregion
        }

        /// <summary>
        /// Consulta o status do pagamento VC Mais
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="paymentId"></param>
        /// <param name="totalValue"></param>
        /// <returns></returns>
        public VcMaisPaymentStatusResult PaymentStatus(string storeCode, string paymentId, decimal totalValue)
        {
            #region Chamada_

            // en-US formatting forces a dot as the decimal separator, so 12.5 is sent as "12.5"
            // whatever the machine culture.
            return GetAsync<VcMaisPaymentStatusResult>(string.Format("api/vcmais/PaymentStatus?storeCode={0}&paymentId={1}&totalvalue={2}", storeCode, paymentId, totalValue.ToString(CultureInfo.CreateSpecificCulture("en-US"))));
            #endregion
        }

        /// <summary>
        /// Confirma a operação de pagamento
        /// </summary>
        /// <param name="paymentId"></param>
        /// <returns></returns>
        public VcMaisConfirmPaymentResult ConfirmPayment(string paymentId)
        {
            #region Chamada_

            return GetAsync<VcMaisConfirmPaymentResult>(string.Format("api/vcmais/ConfirmPayment?paymentId={0}", paymentId));
            #endregion
        }

        /// <summary>
        /// Cancela a operação de pagamento
        /// </summary>
        /// <param name="paymentId"></param>
        /// <returns></returns>
        public VcMaisConfirmPaymentResult CancelPayment(string paymentId)
        {
            #region Chamada_

            return GetAsync<VcMaisConfirmPaymentResult>(string.Format("api/vcmais/CancelPayment?paymentId={0}", paymentId));
            #endregion
        }

        #endregion

        #region Exchange Voucher
        /// <summary>
        /// Consulta valor do voucher do cliente caso exista
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="customerDocument"></param>
        /// <returns></returns>
        public QueryVoucherValueResult QueryVoucherValue(string storeCode, string customerDocument)
        {
            #region Chamada_

            return GetAsync<QueryVoucherValueResult>(String.Format("api/ExchangeVoucher/QueryVoucherValue?storeCode={0}&customerDocument={1}", storeCode, customerDocument));
            #endregion
        }
        #endregion


        #region E-commerce


        /// <summary>
        /// Converte um CEP numa relação de endereços para ser processado pelo módulo E-commerce
        /// </summary>
        /// <param name="zipCode"></param>
        /// <returns></returns>
        public QueryZipAddressResult QueryZipAddress(string zipCode)
        {
            #region Chamada_

            return GetAsync<QueryZipAddressResult>(String.Format("api/ecommerce/QueryZipAddress?zipCode={0}", zipCode));
            #endregion
        }

        /// <summary>
        /// Obtém a lista de mercadorias redirecionáveis com base no estoque da loja para ser processado pelo módulo E-commerce
        /// </summary>
        /// <returns></returns>    
        public GetEcommerceInventoryResult GetEcommerceInventory(GetEcommerceInventoryRequest request)
        {
            #region Chamada_

            return PostAsync<GetEcommerceInventoryResult>(String.Format("api/ecommerce/GetEcommerceInventory"), request);
            #endregion
        }

        /// <summary>
        /// Retorna a lista de endereços retornados pelo conecta ou pelo E-commerce para o cliente
        /// </summary>
        /// <returns></returns>    
        public GetEcommerceAddressResult GetEcommerceAddresses(string customerDocument, string customerEmail)
        {
            #region Chamada_

            return GetAsync<GetEcommerceAddressResult>(String.Format("api/ecommerce/GetEcommerceAddresses?customerDocument={0}&customerEmail={1}", customerDocument, customerEmail));
            #endregion
        }

        /// <summary>
        /// Retorna a lista de endereços dos vendedores com loja atendendo eCommerce
        /// </summary>
        /// <returns></returns>  
        public GetEcommerceAddressResult GetEcommerceStores(string state, string storeCode)
        {
            #region Chamada_

            return GetAsync<GetEcommerceAddressResult>(String.Format("api/ecommerce/GetEcommerceStores?state={0}&storeCode={1}", state, storeCode));
            #endregion
        }




        /// <summary>
        /// Adiciona um endereço para o cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>    
        public AddEcommerceAddressResult AddEcommerceAddress(AddEcommerceAddressRequest request)
        {
            #region Chamada_

            return PostAsync<AddEcommerceAddressResult>(String.Format("api/ecommerce/AddEcommerceAddress"), request);
            #endregion
        }

        /// <summary>
        /// Altera um endereço existente do cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>    
        public AddEcommerceAddressResult ModifyEcommerceAddress(AddEcommerceAddressRequest request)
        {
            #region Chamada_

            return PostAsync<AddEcommerceAddressResult>(String.Format("api/ecommerce/ModifyEcommerceAddress"), request);
            #endregion
        }

        /// <summary>
        /// Simula uma venda de e-commerce e obtém as distribuições, serviço e custo de frete para o cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>    
        public SimulateEcommerceResult SimulateEcommerce(SimulateEcommerceRequest request)
        {
            #region Chamada_

            return PostAsync<SimulateEcommerceResult>(String.Format("api/ecommerce/SimulateEcommerce"), request);
            #endregion
        }

        /// <summary>
        /// Gera o fornecimento e redirecionamento para as lojas retornados pela SimulateEcommerce
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>    
        public SubmitEcommerceResult SubmitEcommerce(SubmitEcommerceRequest request)
        {
            #region Chamada_

            return PostAsync<SubmitEcommerceResult>(String.Format("api/ecommerce/SubmitEcommerce"), request);
            #endregion
        }

        /// <summary>
        /// Confirma o pedido de e-commerce bem como os fornecimentos
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns> 
        public ConfirmEcommerceResult ConfirmEcommerce(ConfirmEcommerceRequest request)
        {
            #region Chamada_

            return PostAsync<ConfirmEcommerceResult>(String.Format("api/ecommerce/ConfirmEcommerce"), request);
            #endregion
        }

        /// <summary>
        /// Cancela o pedido de e-commerce bem como os fornecimentos
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns> 
        public ConfirmEcommerceResult CancelEcommerce(ConfirmEcommerceRequest request)
        {
            #region Chamada_

            return PostAsync<ConfirmEcommerceResult>(String.Format("api/ecommerce/CancelEcommerce"), request);
            #endregion
        }

        /// <summary>
        /// Consulta informações do pedido de e-commerce
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="priceTable"></param>
        /// <param name="storeCode"></param>
        /// <param name="storeEmail"></param>
        /// <returns></returns> 
        public QueryEcommerceResult QueryEcommerce(string orderId, string priceTable, string storeCode, string storeEmail)
        {
            #region Chamada_

            return GetAsync<QueryEcommerceResult>(String.Format("api/ecommerce/QueryEcommerce?orderId={0}&priceTable={1}&storeCode={2}&storeEmail={3}", orderId, priceTable, storeCode, storeEmail));
            #endregion
        }

        /// <summary>
        /// Salva as informações de fornecimento de uma loja antes de gerar o ambiente de redirecionamento para esta loja
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>    
        public SubmitEcommerceResult SaveLocalRequest(SubmitEcommerceRequest request)
        {
            #region Chamada_

            return PostAsync<SubmitEcommerceResult>(String.Format("api/ecommerce/SaveLocalRequest"), request);
            #endregion
        }

        /// <summary>
        /// Consulta os ID de E-Commerce e informações de fornecimentos
        /// </summary>
        /// <param name="statusId"></param>
        /// <returns></returns> 
        public EnumEcommerceResult EnumEcommerce(byte statusId)
        {
            #region Chamada_

            return GetAsync<EnumEcommerceResult>(String.Format("api/ecommerce/EnumEcommerce?statusId={0}", statusId.ToString()));
            #endregion
        }

        /// <summary>
        /// Altera o status do fornecimento para SEPARANDO, ENTREGANDO, ENTREGUE, CANCELADO
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="sequence"></param>
        /// <param name="statusId"></param>
        public GalritecApiResult SetEcommerceStatus(String storeCode, int sequence, byte statusId)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/ecommerce/SetEcommerceStatus?storeCode={0}&sequence={1}&statusId={2}", storeCode, sequence.ToString(), statusId.ToString()));
            #endregion
        }

        /// <summary>
        /// Inicia o processamento da requisição de e-commerce específica em monitoramento
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="sequence"></param>
        /// <returns></returns> 
        public GalritecApiResult StartEcommerceHandlingSequence(String storeCode, int sequence)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/ecommerce/StartEcommerceHandlingSequence?storeCode={0}&sequence={1}", storeCode, sequence.ToString()));
            #endregion
        }

        /// <summary>
        /// Inicia o processamento da requisição de e-commerce específica em monitoramento
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="orderId"></param>
        /// <returns></returns> 
        public GalritecApiResult StartEcommerceHandling(String storeCode, string orderId)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/ecommerce/StartEcommerceHandling?storeCode={0}&orderId={1}", storeCode, orderId));
            #endregion
        }

        /// <summary>
        /// Altera a Nota Fiscal de devolução do fornecimento
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="sequence"></param>
        /// <param name="cancel"></param>
        /// <param name="carrier"></param>
        /// <param name="tracking"></param>
        /// <param name="invoiceNumber"></param>
        /// <param name="invoiceKey"></param>
        /// <param name="invoiceDate"></param>
        /// <param name="invoiceValue"></param>
        public GalritecApiResult SetEcommerceInvoice(String storeCode, int sequence, Boolean cancel, String carrier, String tracking, String invoiceNumber, String invoiceKey, DateTime? invoiceDate, decimal invoiceValue)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/ecommerce/SetEcommerceInvoice?storeCode={0}&sequence={1}&cancel={2}&carrier={3}&tracking={4}&invoiceNumber={5}&invoiceKey={6}&invoiceDate={7}&invoiceValue={8}"
                , storeCode
                , sequence.ToString()
                , cancel ? "true" : "false"
                , (carrier ?? "").Trim()
                , (tracking ?? "").Trim()
                , (invoiceNumber ?? "").Trim()
                , (invoiceKey ?? "").Trim()
                , (invoiceDate == null ? "" : ((DateTime)invoiceDate).ToString("yyyy-MM-dd"))
                , invoiceValue.ToString(CultureInfo.CreateSpecificCulture("en-US"))));
                #endregion
        }

        /// <summary>
        /// Altera o código de rastreio do fornecimento
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="sequence"></param>
        /// <param name="trackingNumber"></param>
        /// <param name="trackingUrl"></param>
        public GalritecApiResult SetEcommerceTracking(String storeCode, int sequence, String trackingNumber, String trackingUrl)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/ecommerce/SetEcommerceTracking?storeCode={0}&sequence={1}&trackingNumber={2}&trackingUrl={3}"
                , storeCode
                , sequence.ToString()
                , (trackingNumber ?? "").Trim()
                , (trackingUrl ?? "").Trim()));
            #endregion
        }
        /// <summary>
        /// Envia uma nota de remessa parcial de cada item que o fornecedor envia
        /// </summary>
        /// <param name="invoiceInfo"></param>
        /// <returns></returns>
        public GalritecApiResult SetEcommercePartialInvoice(EcommerceQueueKey invoiceInfo)
        {
            
            return PostAsync<GalritecApiResult>(String.Format("api/ecommerce/SetEcommercePartialInvoice"), invoiceInfo);
        }



        /// <summary>
        /// Pega um parametro do sistema pelo nome.
        /// </summary>
        /// <returns></returns>
        public GalritecApiResult GetParameter(string parameterName)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/statistics/GetParameter?parameterName={0}", parameterName));
            #endregion
        }

        /// <summary>
        /// Pega vários parametros do sistema a partir de uma lista de nomes.
        /// </summary>
        /// <returns></returns>
        public GalritecApiResult GetParameterList(string parameterList)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/statistics/GetParameterList?parameterList={0}", parameterList));
            #endregion
        }

        /// <summary>
        /// Solicitar saldo diario de campanhas
        /// </summary>
        /// <param name="document">CPF do cliente</param>
        /// <param name="date">Data da consulta</param>
        /// <returns></returns>
        public CustomerDailyBalanceResult GetCustomerDailyDiscountBalance(string document, DateTime? date)
        {
            #region Chamada_            

            var url = "api/Campaign/GetCustomerDailyDiscountBalance?document={0}";
            // The {1} placeholder exists only when date is set. Otherwise the second format
            // argument is ignored and no date parameter is sent.
            if (date != null) url += "&date={1}";

            return GetAsync<CustomerDailyBalanceResult>(String.Format(url, document, date == null ? null : ((DateTime)date).ToString("yyyy-MM-dd"))); 
            #endregion
        }

        public Galritec.Model.AddCustomerToCampaignRuleResult AddCustomerToCampaignRuleList(Galritec.Model.AddCustomerToCampaignRulesRequest request)
        {
            return PostAsync<Galritec.Model.AddCustomerToCampaignRuleResult>("api/Campaign/AddCustomerToCampaignRuleList", request);
        }

        /// <summary>
        /// Obtém as configurações da loja
        /// </summary>
        /// <param name="storeCode"></param>
        /// <returns></returns>
        public GetStoreFlagsResult GetStoreFlags(string storeCode)
        {
            // The API call never throws; on failure it returns Result false. The local database is
            // then used as a fallback, and a successful reply is cached.
            var result = GetAsync<GetStoreFlagsResult>(string.Format("api/statistics/GetStoreFlags?storeCode={0}", storeCode));
            try
            {
                // The local cache is optional. Any database failure is logged, and the API result,
                // possibly a failed one, is returned unchanged.
                result = GetOrUpdateStoreFlagsFromDB(result);
            }
            catch (Exception ex) //Não pode gerar erro por falha de GET/UPDATE em banco de dados
            {
                Program.LogInfo("Erro tentar atualizar e/ou obter GetStoreFlags do banco de dados: " + ex.GetCompleteExceptionMessage(), false, true);
            }
            return result;
        }

        /// <summary>
        /// Busca informações da loja na base local e atualiza com , caso a lista for diferente ou o resultado for NULL.
        /// </summary>
        /// <param name="response">Objeto com as informações buscadas na API</param>
        private static GetStoreFlagsResult GetOrUpdateStoreFlagsFromDB(GetStoreFlagsResult response)
        {
            try
            {
                //Faz alteração nas configurações da loja somente se a API retornar este parâmetro. Se nulo, não altera os valores existentes.
                bool updateAllflags = false;
                // This connection is opened only as a using scope and is never given to the Entity
                // Framework context below. The path is the application's base directory plus
                // Galritec.db.
                using (System.Data.SQLite.SQLiteConnection dataSqlConn = new System.Data.SQLite.SQLiteConnection("Data Source=" + AppDomain.CurrentDomain.BaseDirectory + "Galritec.db;Version=3;FailIfMissing=False;Cache=shared;PRAGMA journal_mode=DELETE;"))
                using (GalritecDataModelContainer db = new GalritecDataModelContainer())
                {
                    // The context connection must be open before StoreFlags is queried.
                    Program.EnsureConnection(db);

                    // The cache holds a single row. Only the first StoreFlags record is read or
                    // updated.
                    var dbStoreFlags = db.StoreFlags.FirstOrDefault();
                    //Caso não exista response ou o mesmo seja nulo (sem controle), busca na configuração do db.
                    if (response == null || response.Result == false)
                    {
                        // If there is no cached row and the API failed, the original response,
                        // null or Result false, is returned as it is.
                        if(dbStoreFlags != null)
                        {
                            // A null API response is replaced with a new result so that a cached
                            // row can still be returned to the caller.
                            response = response ?? new GetStoreFlagsResult();
                            // Result is set to true even though the values come from the local
                            // cache rather than the server.
                            response.Result = true;  //Foi buscado a informação do BD
                            MapStoreFlagsResultFromDB(response, dbStoreFlags);
                        }
                    }
                    else if(response.Result == true && response.StoreId != 0)
                    {
                        
                        if (dbStoreFlags == null)
                        {
                            updateAllflags = true;
                            dbStoreFlags = new StoreFlags();
                        }
                        // Every field is overwritten with the API values, including nulls. Only
                        // CampaignPayment is defaulted.
                        MapStoreFlagsDBFromResult(response, dbStoreFlags);
                        if (updateAllflags)
                        {
                            // The entity is added only when it is new. An existing row is tracked
                            // and updated by SaveChanges.
                            db.StoreFlags.Add(dbStoreFlags);
                        }
                        Program.SaveChanges(db);
                        // This reloads the saved row from the database; the values are not copied
                        // back into response.
                        db.Entry(dbStoreFlags).GetDatabaseValues(); //Getting Database values (see: https://msdn.microsoft.com/en-us/library/system.data.entity.dbcontext.getdatabasevalues(v=vs.103).aspx)
                    }
                }
            }
            catch (Exception ex)
            {
                Program.LogInfo("Erro tentar atualizar GetStoreFlags do banco de dados: " + ex.GetCompleteExceptionMessage(), false, true);
            }
            return response;
        }

        /// <summary>
        /// Insere o resultado dos valores de StoreFlags de GalritecServiceClient, no banco de dados local
        /// </summary>
        /// <param name="response"></param>
        /// <param name="dbStoreFlags"></param>
        private static void MapStoreFlagsDBFromResult(GetStoreFlagsResult response, StoreFlags dbStoreFlags)
        {
            dbStoreFlags.StoreId = response.StoreId;
            dbStoreFlags.CustomFlag1 = response.CustomFlag1;
            dbStoreFlags.CustomFlag2 = response.CustomFlag2;
            dbStoreFlags.Loyalty = response.Loyalty;
            dbStoreFlags.Credit = response.Credit;
            dbStoreFlags.CampaignOnItem = response.CampaignOnItem;
            dbStoreFlags.CampaignBeforePayment = response.CampaignBeforePayment;
            dbStoreFlags.CampaignButton = response.CampaignButton;
            dbStoreFlags.UploadSalesman = response.UploadSalesman;
            dbStoreFlags.EcommerceSplitDiscount = response.EcommerceSplitDiscount;
            dbStoreFlags.InStorePickup = response.InStorePickup;
            dbStoreFlags.InStorePickupCurrentOnly = response.InStorePickupCurrentOnly;
            dbStoreFlags.InStorePickupConfirm = response.InStorePickupConfirm;
            dbStoreFlags.DistributeCampaignDiscount = response.DistributeCampaignDiscount;
            dbStoreFlags.CampaignOnReturnItem = response.CampaignOnReturnItem;
            dbStoreFlags.BlockClientVersion = response.BlockClientVersion;
            dbStoreFlags.BlockUserProgramsVersion = response.BlockUserProgramsVersion;
            dbStoreFlags.CurrentClientVersion = response.CurrentClientVersion;
            dbStoreFlags.CurrentUserProgramsVersion = response.CurrentUserProgramsVersion;
            dbStoreFlags.EcommerceConfirmAddress = response.EcommerceConfirmAddress;
            dbStoreFlags.EcommerceForceCustomer = response.EcommerceForceCustomer;
            dbStoreFlags.EcommerceShippingFirstItem = response.EcommerceShippingFirstItem;
            dbStoreFlags.EcommerceFreeShippingCustomer = response.EcommerceFreeShippingCustomer;
            dbStoreFlags.EcommerceInvoiceSale = response.EcommerceInvoiceSale;
            dbStoreFlags.EcommerceShowStoreDelivery = response.EcommerceShowStoreDelivery;
            dbStoreFlags.ClientUpdated = response.ClientUpdated;
            dbStoreFlags.FindSellerByCepCustomer = response.FindSellerByCepCustomer;
            dbStoreFlags.RequestConfirmationPhoneNumber = response.RequestConfirmationPhoneNumber;
            dbStoreFlags.RequestConfirmationEmail = response.RequestConfirmationEmail;
            // The cached column is non-nullable here, so a missing CampaignPayment is stored as
            // false. After a fallback read it comes back as false rather than null.
            dbStoreFlags.CampaignPayment = response.CampaignPayment ?? false;
            dbStoreFlags.CampaignPaymentTypeList = response.CampaignPaymentTypeList;
        }

        /// <summary>
        /// Insere valores do banco de dados, no retorno de GalritecServiceClient
        /// </summary>
        /// <param name="response"></param>
        /// <param name="dbStoreFlags"></param>
        private static void MapStoreFlagsResultFromDB(GetStoreFlagsResult response, StoreFlags dbStoreFlags)
        {
            response.StoreId = dbStoreFlags.StoreId;
            response.CustomFlag1 = dbStoreFlags.CustomFlag1;
            response.CustomFlag2 = dbStoreFlags.CustomFlag2;
            response.Loyalty = dbStoreFlags.Loyalty;
            response.Credit = dbStoreFlags.Credit;
            response.CampaignOnItem = dbStoreFlags.CampaignOnItem;
            response.CampaignBeforePayment = dbStoreFlags.CampaignBeforePayment;
            response.CampaignButton = dbStoreFlags.CampaignButton;
            response.UploadSalesman = dbStoreFlags.UploadSalesman;
            response.EcommerceSplitDiscount = dbStoreFlags.EcommerceSplitDiscount;
            response.InStorePickup = dbStoreFlags.InStorePickup;
            response.InStorePickupCurrentOnly = dbStoreFlags.InStorePickupCurrentOnly;
            response.InStorePickupConfirm = dbStoreFlags.InStorePickupConfirm;
            response.DistributeCampaignDiscount = dbStoreFlags.DistributeCampaignDiscount;
            response.CampaignOnReturnItem = dbStoreFlags.CampaignOnReturnItem;
            response.BlockClientVersion = dbStoreFlags.BlockClientVersion;
            response.BlockUserProgramsVersion = dbStoreFlags.BlockUserProgramsVersion;
            response.CurrentClientVersion = dbStoreFlags.CurrentClientVersion;
            response.CurrentUserProgramsVersion = dbStoreFlags.CurrentUserProgramsVersion;
            response.EcommerceConfirmAddress = dbStoreFlags.EcommerceConfirmAddress;
            response.EcommerceForceCustomer = dbStoreFlags.EcommerceForceCustomer;
            response.EcommerceShippingFirstItem = dbStoreFlags.EcommerceShippingFirstItem;
            response.EcommerceFreeShippingCustomer = dbStoreFlags.EcommerceFreeShippingCustomer;
            response.EcommerceInvoiceSale = dbStoreFlags.EcommerceInvoiceSale;
            response.EcommerceShowStoreDelivery = dbStoreFlags.EcommerceShowStoreDelivery;
            response.ClientUpdated = dbStoreFlags.ClientUpdated;
            response.FindSellerByCepCustomer = dbStoreFlags.FindSellerByCepCustomer;
            response.RequestConfirmationPhoneNumber = dbStoreFlags.RequestConfirmationPhoneNumber;
            response.RequestConfirmationEmail = dbStoreFlags.RequestConfirmationEmail;
            response.CampaignPayment = dbStoreFlags.CampaignPayment;
            response.CampaignPaymentTypeList = dbStoreFlags.CampaignPaymentTypeList;
        }
        

        /// <summary>
        /// Consulta os ID de operações de E-Commerce por estado/UF para identificar o vendedor mais próximo
        /// </summary>
        /// <param name="state"></param>
        /// <param name="priceTable"></param>
        /// <param name="storeCode"></param>
        /// <param name="storeEmail"></param>
        /// <returns></returns> 
        public EnumEcommerceResult EnumEcommerceByState(string state, string priceTable, string storeCode, string storeEmail)
        {
            #region Chamada_

            return GetAsync<EnumEcommerceResult>(String.Format("api/ecommerce/EnumEcommerceByState?state={0}&priceTable={1}&storeCode={2}&storeEmail={3}", state, priceTable, storeCode, storeEmail));
            #endregion
        }

        /// <summary>
        /// Enumera o Fluxo de E-Commerce para uma determinada loja/matriz a partir das integrações OmniCluster
        /// </summary>
        /// <param name="storeCode"></param>
        /// <returns></returns>
        public EnumOmniClusterResult EnumStoreEcommerce(string storeCode)
        {
            #region Chamada_

            return GetAsync<EnumOmniClusterResult>(String.Format("api/ecommerce/EnumStoreEcommerce?storeCode={0}", storeCode));
            #endregion
        }

        

        /// <summary>
        /// Informa a API que a loja baixou e começou o tratamento desse pedido de E-commerce
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="orderNumber"></param>
        public GalritecApiResult ConfirmStoreEcommerceDownload(string storeCode, string orderNumber)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/ecommerce/ConfirmStoreEcommerceDownload?storeCode={0}&orderNumber={1}", storeCode, orderNumber));
            #endregion
        }

        /// <summary>
        /// Clona a SimulateEcommerce no novo modelo, OmniCluster
        /// </summary>
        /// <returns></returns>    
        public SimulateEcommerceResult SimulateStoreEcommerce(SimulateEcommerceRequest request)
        {
            #region Chamada_

            return PostAsync<SimulateEcommerceResult>(String.Format("api/ecommerce/SimulateStoreEcommerce"), request);
            #endregion
        }

        /// <summary>
        /// Altera a Nota Fiscal de venda do fornecimento
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="orderId"></param>
        /// <param name="carrier"></param>
        /// <param name="tracking"></param>
        /// <param name="invoiceNumber"></param>
        /// <param name="invoiceKey"></param>
        /// <param name="invoiceDate"></param>
        public GalritecApiResult SetStoreEcommerceInvoice(String storeCode, string orderId, String carrier, String tracking, String invoiceNumber, String invoiceKey, DateTime invoiceDate)
        {
            #region Chamada_

            // This invoice date is sent as yyyyMMdd, unlike SetEcommerceInvoice, which uses
            // yyyy-MM-dd.
            return GetAsync<GalritecApiResult>(String.Format("api/ecommerce/SetStoreEcommerceInvoice?storeCode={0}&orderId={1}&carrier={2}&tracking={3}&invoiceNumber={4}&invoiceKey={5}&invoiceDate={6}", storeCode, orderId, carrier, tracking, invoiceNumber, invoiceKey, invoiceDate.ToString("yyyyMMdd")));
            #endregion
        }

        #region Recibos de Retirada Omni
        /// <summary>
        /// Consulta os recibos de entradas e saídas para geração do recibo na loja
        /// </summary>
        /// <param name="transactionNumber"></param>
        /// <param name="orderId"></param>
        /// <param name="saleNumber"></param>
        /// <returns></returns>
        public EcommerceReceiptResult GetEcommerceReceipt(string transactionNumber, string orderId, string saleNumber, int columns = 48)
        {
            #region Chamada_            
            return GetAsync<EcommerceReceiptResult>(String.Format("api/ecommerce/GetEcommerceReceipt?transactionNumber={0}&orderId={1}&saleNumber={2}&columns={3}", transactionNumber, orderId, saleNumber, columns));
            #endregion
        }
        #endregion

        #region Conecta-Wizard
        /// <summary>
        /// Consulta os ID de E-Commerce e informações de requisição
        /// </summary>
        /// <param name="storeCode"></param>
        /// <returns></returns> 
        public EnumEcommerceResult OficinaEnumEcommerce(string storeCode)
        {
            #region Chamada_

            return GetAsync<EnumEcommerceResult>(String.Format("api/oficina/EnumEcommerce?storeCode={0}", storeCode));
            #endregion
        }

        /// <summary>
        /// Consulta a requisição na VTEX e relação entre IDs do Conecta e VTEX
        /// </summary>
        /// <param name="orderId"></param>
        public QueryEcommerceResult OficinaQueryEcommerce(string orderId)
        {
            #region Chamada_

            return GetAsync<QueryEcommerceResult>(String.Format("api/oficina/QueryEcommerce?orderId={0}", orderId));
            #endregion
        }

        /// <summary>
        /// Insere informações do ID do E-commerce
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="ecommerceOrderId"></param>
        /// <returns></returns>
        public GalritecApiResult OficinaSetEcommerceOrderId(string orderId, string ecommerceOrderId)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/oficina/SetEcommerceOrderId?orderId={0}&ecommerceOrderId={1}", orderId, ecommerceOrderId));
            #endregion
        }

        /// <summary>
        /// Altera a quantidade do item na VTEX
        /// </summary>
        /// <param name="orderId"></param>
        /// <param name="itemId"></param>
        /// <param name="quantity"></param>
        /// <returns></returns>
        public GalritecApiResult OficinaSetEcommerceItemQuantity(string orderId, string itemId, int quantity)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/oficina/SetEcommerceItemQuantity?orderId={0}&itemId={1}&quantity={2}", orderId, itemId, quantity.ToString()));
            #endregion
        }
        #endregion


        #region OmniCluster Framework
        /// <summary>
        /// Chamar em cada loja para saber os dados da empresa/loja e obter informações de configuração do Framework, e-commerce, etc
        /// </summary>
        /// <returns></returns>
        public GetOmniClusterResult GetOmniCluster(string storeCode)
        {
            #region Chamada_

            return GetAsync<GetOmniClusterResult>(String.Format("api/omnicluster/GetOmniCluster?storeCode={0}", storeCode));
            #endregion
        }

        /// <summary>
        /// Envia informações da Loja logada e do produto para consultar o estoque da mesma e entregas em outras lojas/fornecedores
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="productCode"></param>
        /// <param name="inventoryStoreCode"></param>
        /// <returns></returns>
        public GetOmniClusterInventoryResult GetOmniClusterInventory(string storeCode, string productCode, string inventoryStoreCode)
        {
            #region Chamada_

            return GetAsync<GetOmniClusterInventoryResult>(String.Format("api/omnicluster/GetOmniClusterInventory?storeCode={0}&productCode={1}&inventoryStoreCode={2}", storeCode, productCode, inventoryStoreCode));
            #endregion
        }

        /// <summary>
        /// Consulta lista de endereços do cliente usando o documento como chave
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="customerDocument"></param>
        /// <returns></returns>
        public GetEcommerceAddressResult GetOmniClusterAddresses(string storeCode, string customerDocument)
        {
            #region Chamada_

            return GetAsync<GetEcommerceAddressResult>(String.Format("api/omnicluster/GetOmniClusterAddresses?storeCode={0}&customerDocument={1}", storeCode, customerDocument));
            #endregion
        }

        /// <summary>
        /// Adiciona um endereço para o cliente informado
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>    
        public AddEcommerceAddressResult AddOmniClusterAddress(AddEcommerceAddressRequest request)
        {
            #region Chamada_

            return PostAsync<AddEcommerceAddressResult>(String.Format("api/omnicluster/AddOmniClusterAddress"), request);
            #endregion
        }

        /// <summary>
        /// Altera um endereço já cadastrado para o cliente informado
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>    
        public AddEcommerceAddressResult ModifyOmniClusterAddress(AddEcommerceAddressRequest request)
        {
            #region Chamada_

            return PostAsync<AddEcommerceAddressResult>(String.Format("api/omnicluster/ModifyOmniClusterAddress"), request);
            #endregion
        }

        /// <summary>
        /// Envia a lista de itens e endereços para simulação de cálculo de frete e status de estoque nas lojas distribuidoras
        /// </summary>
        /// <returns></returns>    
        public SimulateOmniClusterResult SimulateOmniCluster(SimulateOmniClusterRequest request)
        {
            #region Chamada_

            return PostAsync<SimulateOmniClusterResult>(String.Format("api/omnicluster/SimulateOmniCluster"), request);
            #endregion
        }

        /// <summary>
        /// Envia lista de itens e gera intenções de venda para operações de Ship-From-Store e Ship-From-DC
        /// </summary>
        /// <returns></returns>    
        public SubmitOmniClusterResult SubmitOmniCluster(SubmitOmniClusterRequest request)
        {
            #region Chamada_

            return PostAsync<SubmitOmniClusterResult>(String.Format("api/omnicluster/SubmitOmniCluster"), request);
            #endregion
        }

        /// <summary>
        /// Confirma a intenção de venda e altera para o estágio de cobrança, envio e preparação de entrega
        /// </summary>
        /// <returns></returns> 
        public ConfirmOmniClusterResult ConfirmOmniCluster(ConfirmOmniClusterRequest request)
        {
            #region Chamada_

            return PostAsync<ConfirmOmniClusterResult>(String.Format("api/omnicluster/ConfirmOmniCluster"), request);
            #endregion
        }

        /// <summary>
        /// Cancela a intenção de venda e cancela as solicitações de compras para as lojas distribuidoras do OmniCluster
        /// </summary>
        /// <returns></returns> 
        public ConfirmOmniClusterResult CancelOmniCluster(ConfirmOmniClusterRequest request)
        {
            #region Chamada_

            return PostAsync<ConfirmOmniClusterResult>(String.Format("api/omnicluster/CancelOmniCluster"), request);
            #endregion
        }

        /// <summary>
        /// Consulta informações do pedido de OmniCluster visão da Galritec (matriz)
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="orderNumber"></param>
        /// <returns></returns> 
        public QueryOmniClusterResult QueryOmniCluster(string storeCode, string orderNumber)
        {
            #region Chamada_

            return GetAsync<QueryOmniClusterResult>(String.Format("api/omnicluster/QueryOmniCluster?storeCode={0}&orderNumber={1}", storeCode, orderNumber));
            #endregion
        }

        /// <summary>
        /// Consulta pedidos de OmniCluster por faixa de status
        /// </summary>
        /// <param name="storeCode"></param>
        /// <param name="statusStart"></param>
        /// <param name="statusEnd"></param>
        /// <returns></returns> 
        public EnumOmniClusterResult EnumOmniCluster(string storeCode, byte statusStart, byte statusEnd)
        {
            #region Chamada_
            
            return GetAsync<EnumOmniClusterResult>(String.Format("api/omnicluster/EnumOmniCluster?storeCode={0}&statusStart={1}&statusEnd={2}", storeCode, statusStart.ToString(), statusEnd.ToString()));
            #endregion
        }

        /// <summary>
        /// Consulta itens que cada loja tem que atender pelo Omni Cluster para preparar a mercadorias
        /// </summary>
        /// <param name="inventoryStoreCode"></param>
        /// <returns></returns>
        public EnumOmniClusterResult EnumStoreOmniClusterRequest(string inventoryStoreCode)
        {
            #region Chamada_

            return GetAsync<EnumOmniClusterResult>(String.Format("api/omnicluster/EnumStoreOmniClusterRequest?inventoryStoreCode={0}", inventoryStoreCode));
            #endregion
        }

        /// <summary>
        /// Insere Nota do e-commerce ou de devolução se informar o parâmetro de tipo NFe
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns> 
        public GalritecApiResult SetOmniClusterInvoice(SetOmniClusterInvoiceRequest request)
        {
            #region Chamada_

            return PostAsync<GalritecApiResult>(String.Format("api/omnicluster/SetOmniClusterInvoice"), request);
            #endregion
        }

        /// <summary>
        /// Obtém Nota do e-commerce ou de devolução no OmniCluster para geração de e-mail por exemplo
        /// </summary>
        /// <returns></returns> 
        public GalritecApiResult GetOmniClusterInvoice(string storeCode, string orderNumber, OmniClusterInvoiceTypeEnum invoiceType)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/omnicluster/GetOmniClusterInvoice?storeCode={0}&orderNumber={1}&invoiceType={2}", storeCode, orderNumber, invoiceType.ToString()));
            #endregion
        }

        /// <summary>
        /// Envia o novo status da Operação de Omni-Cluster e resgata informações de e-mail com regras que a loja precisa processar
        /// </summary>
        /// <returns></returns> 
        public GalritecApiResult SetOmniClusterStatus(string storeCode, string orderNumber, byte status)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>(String.Format("api/omnicluster/SetOmniClusterStatus?storeCode={0}&orderNumber={1}&status={2}", storeCode, orderNumber, status.ToString()));
            #endregion
        }
        #endregion

        /// <summary>
        /// Iniciar carga do arquivo pos.log do cliente no servidor
        /// </summary>
        /// <returns></returns>
        public IniciaCargaArquivoResult StartPosLogUpload()
        {
            #region Chamada_
            return GetAsync<IniciaCargaArquivoResult>("api/setup/StartPosLogUpload");
            #endregion
        }

        /// <summary>
        /// Função a ser chamada no final do upload de pos.log
        /// </summary>
        /// <param name="userName">login do usuario logado</param>
        /// <param name="currentFile">Nome completo do arquivo armazenado atualmente</param>
        /// <param name="previousFile">Nome completo do arquivo previamente armazenado</param>
        /// <returns></returns>
        public GalritecApiResult FinishPosLogUpload(string clientId, string userName, string currentFile, string previousFile)
        {
            #region Chamada_
            return GetAsync<GalritecApiResult>(String.Format("api/setup/FinishPosLogUpload?clientId={0}&userName={1}&currentFile={2}&previousFile={3}", clientId, userName, currentFile, previousFile));
            #endregion
        }

        /// <summary>
        /// Iniciar carga do arquivo com backup da base de dados no servidor
        /// </summary>
        /// <returns></returns>
        public IniciaCargaArquivoResult StartPosDatabaseUpload()
        {
            #region Chamada_
            return GetAsync<IniciaCargaArquivoResult>("api/setup/StartPosDatabaseUpload");
            #endregion
        }

        /// <summary>
        /// Função a ser chamada no final do upload de backup da base de dados
        /// </summary>
        /// <param name="userName">login do usuario logado</param>
        /// <param name="databaseFile">Nome completo do arquivo armazenado atualmente</param>
        /// <returns></returns>
        public GalritecApiResult FinishPosDatabaseUpload(string clientId, string userName, string databaseFile)
        {
            #region Chamada_
            return GetAsync<GalritecApiResult>(String.Format("api/setup/FinishPosDatabaseUpload?clientId={0}&userName={1}&databaseFile={2}", clientId, userName, databaseFile));
            #endregion
        }

        /// <summary>
        /// Consulta o IdMemberLoad de StatisticsUsage com base no tipo
        /// </summary>
        /// <returns></returns>
        public IniciaCargaArquivoResult StartUpload(byte type, bool updateSalePoints = false)
        {
            #region Chamada_
            return GetAsync<IniciaCargaArquivoResult>("api/Setup/StartUpload?type=" + type + "&updateSalePoints=" + updateSalePoints);
            #endregion
        }
        public FinalizaCargaArquivoResult FinishUpload(byte type, string clientId, bool updateSalePoints = false, string loadId= "")
        {
            #region Chamada_   
            // updateSalePoints is accepted but not included in this query.
            return GetAsync<FinalizaCargaArquivoResult>("api/Setup/FinishUpload?type=" + type + "&loadId=" + loadId + "&clientId=" + clientId);
            #endregion
        }

        /// <summary>
        /// Caso não exista registro para o tipo retorna 01/01/2050 para o cliente sincronizar
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public DateTime GetStartTimeClient(byte type, String clientId, DateTime? dateSync = null)
        {
            string dateSyncText;
            DateTime? result;

            try
            {
                // dateSync is sent in "s" format, for example 2023-05-01T13:45:00, with no
                // fraction or zone. When dateSync is null the parameter is sent empty.
                dateSyncText = (dateSync != null ? Convert.ToDateTime(dateSync).ToString("s", CultureInfo.InvariantCulture) : string.Empty); // Deve usar o formato ISO 8601 sem partes decimais (preferencialmente), como requerido pelo WebService
                // This URL starts with "/", unlike the others, so it is appended to Url with a
                // leading slash.
                result = GetAsync<DateTime?>(string.Format("/api/Setup/GetStartTime?type={0}&clientId={1}&dateSync={2}", type, clientId, dateSyncText));
                // A null answer, and also any exception, yields 2050-01-01. A failed call
                // therefore looks the same as "no record for this type".
                if (result == null) return new DateTime(2050, 1, 1);
                else if (result < new DateTime(1970, 1, 1)) return new DateTime(1970, 1, 1); //SQLite não aceita datas menores que 1970. Alguns clientes geravam erro de data menor que 01/01/1970.
                else return (DateTime)result;
            }
            catch (Exception)
            {
                return new DateTime(2050, 1, 1);
            }
           
        }
        #endregion

        #region Tenant_
        /// <summary>
        /// Cria a primeira conexão com a Galritec Conecta
        /// </summary>
        /// <param name="brandName">Nome da marca</param>
        /// <param name="brandType">Tipo da marca</param>
        /// <returns></returns>
        public TokenResult StartTenantOperation(string brandName, string brandType)
        {
            #region Chamada_
            // The token is emptied first, so the GetTokenAndRefreshHeaders call inside GetAsync is
            // forced to obtain a new one.
            _token.access_token = "";
            // The client is marked online before the call so that a previous offline state does
            // not affect this setup request.
            Program.SetClientOnline();
            _token = GetAsync<TokenResult>(String.Format("api/setup/NewTenant?brandName={0}&brandType={1}", brandName, brandType));

            // The Url is stamped on the token so that the Url comparison in
            // GetTokenAndRefreshHeaders does not force a renewal straight away.
            _token.Url = Url;

            return _token;
            #endregion
        }

        /// <summary>
        /// Finaliza a operação
        /// </summary>
        /// <returns></returns>
        public GalritecApiResult FinishTenantOperation()
        {
            #region Chamada_
            // Resetting the token and the manager makes the next request authenticate again with
            // the current UserName and Password.
            _token = new TokenResult();
            tokenMananger = new TokenMananger(this);

            return new GalritecApiResult() {Result = true, Message = ""};
            #endregion
        }
        #endregion

        #region Parameter_
        /// <summary>
        /// Consulta todos os parametros do Tenant
        /// </summary>
        /// <returns></returns>
        public List<ConectaParameterResult> GetParameterAll()
        {
            #region Chamada_

            return GetAsync<List<ConectaParameterResult>>("api/Parameter/GetParameters");
            #endregion
        }
        #endregion

        #region Installations_
        /// <summary>
        /// Retorna as os dados da instalação à partir da API
        /// </summary>
        /// <param name="pClientId">Identificador Único do cliente</param>
        /// <returns></returns>
        public ClienteAppResult GetClientApp(String pClientId)
        {
            #region Chamada_
            return GetAsync<ClienteAppResult>("api/ClientApp/GetClientApp?pClientId=" + pClientId);
            #endregion
        }
        #endregion

        #region Sale_

        /// <summary>
        /// Obtém os saldos do cliente
        /// </summary>
        /// <param name="document">Documento do Cliente</param>
        /// <param name="storeCode">Loja da consulta para considerar as regras de filial</param>
        /// <param name="getCustomer">Define se busca os dados do cliente tb</param>
        /// <returns></returns>
        public SaleBalanceCustomerResult GetBalanceCustomer(string document, string storeCode, bool getCustomer = true)
        {
            #region Chamada_

            return GetAsync<SaleBalanceCustomerResult>("api/Sale/GetBalanceCustomer?document=" + document + "&storeCode=" + storeCode + "&getCustomer=" + getCustomer);

            #endregion
        }

        #endregion

        #region GiftList SignalR_
        /// <summary>
        /// Cria Lista de Presente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public CreateGiftListResult CreateGiftList(CreateGiftListRequest request)
        { 
            #region Chamada_
            return PostAsync<CreateGiftListResult>(String.Format("api/GiftList/CreateGiftList"), request);
            #endregion
        }


        /// <summary>
        /// Cria/Altera informações de membros da lista de casamento
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>  
        public MemberResult GiftListMemberInsertUpdate(GiftListMemberDTO[] request)
        {
            #region Chamada_
            return PostAsync<MemberResult>(String.Format("api/GiftList/GiftListMemberInsertUpdate"), request);
            #endregion
        }

        /// <summary>
        /// Busca a Lista de Presente com base no Nome, Local e Data do Evento
        /// </summary>
        /// <param name="name"></param>
        /// <param name="eventLocation"></param>
        /// <param name="eventCity"></param>
        /// <param name="eventDate"></param>
        public SearchGiftListResult SearchGiftList(String name, String eventLocation, String eventCity, DateTime? eventDate)
        {
            #region Chamada_
            // A null eventDate is sent as an empty value. A set date is sent as yyyy-MM-dd.
            return GetAsync<SearchGiftListResult>(String.Format("api/GiftList/SearchGiftList?name={0}&eventLocation={1}&eventCity={2}&eventDate={3}"
                , name, eventLocation, eventCity
                , (eventDate == null ? "" : ((DateTime)eventDate).ToString("yyyy-MM-dd"))));
            #endregion
        }

        /// <summary>
        /// Busca informações da lista de presentes do conecta
        /// </summary>
        /// <param name="giftListId"></param>
        public GetGiftListResult GetGiftList(int giftListId)
        {
            #region Chamada_
            return GetAsync<GetGiftListResult>(String.Format("api/GiftList/GetGiftList?giftListId={0}", giftListId.ToString()));
            #endregion
        }

        /// <summary>
        /// Busca a giftlist do banco caso ela já exista
        /// </summary>
        /// <param name="clienteCpf"></param>
        public GetGiftListResult GetGiftListByClientCpf(String clienteCpf)
        {
            #region Chamada_
            return GetAsync<GetGiftListResult>(String.Format("api/GiftList/GetGiftListByClientCpf?clienteCpf={0}", clienteCpf));
            #endregion
        }

        /// <summary>
        /// Busca a giftlist do banco caso ela já exista com base no email
        /// </summary>
        /// <param name="clienteEmail"></param>
        public GetGiftListResult GiftListGetByClientEmail(String clienteEmail)
        {
            #region Chamada_
            return GetAsync<GetGiftListResult>(String.Format("api/GiftList/GiftListGetByClientEmail?clienteEmail={0}", clienteEmail));
            #endregion
        }

        /// <summary>
        /// Busca a giftlist do banco caso ela já exista com base no documento ou no email
        /// </summary>
        /// <param name="customerDocument"></param>
        /// <param name="customerEmail"></param>
        public GetGiftListResult GiftListGetByClientCpfOrEmail(String customerDocument, String customerEmail)
        {
            #region Chamada_
            return GetAsync<GetGiftListResult>(String.Format("api/GiftList/GiftListGetByClientCpfOrEmail?customerDocument={0}&customerEmail={1}", customerDocument, customerEmail));
            #endregion
        }

        /// <summary>
        /// Busca a giftlist do banco caso ela já exista com base na data do evento
        /// </summary>
        /// <param name="dataEvento"></param>
        public GetGiftListResult GiftListGetByDateEvent(String dataEvento)
        {
            #region Chamada_
            return GetAsync<GetGiftListResult>(String.Format("api/GiftList/GiftListGetByDateEvent?dataEvento={0}", dataEvento));
            #endregion
        }

        /// <summary>
        /// Busca itens não solicitados/comprados da Lista de Casamento
        /// </summary>
        /// <param name="giftListId"></param>
        public GetSkuListResult GetSkuList(int giftListId)
        {
            #region Chamada_
            return GetAsync<GetSkuListResult>(String.Format("api/GiftList/GetSkuList?giftListId={0}", giftListId.ToString()));
            #endregion
        }

        /// <summary>
        /// Atualiza a compra de produtos na lista de presentes
        /// </summary>
        /// <param name="giftListId"></param>
        /// <param name="sku"></param>
        /// <param name="qty"></param>
        /// <param name="orderId"></param>
        public GalritecApiResult SetSkuPurchased(int giftListId, string sku, decimal qty, int? orderId)
        {
            #region Chamada_
            // These quantities use en-US, so 1.5 is sent as "1.5" whatever the machine culture.
            // A null orderId is sent as 0.
            return GetAsync<GalritecApiResult>(String.Format("api/GiftList/SetSkuPurchased?giftListId={0}&sku={1}&qty={2}&orderId={3}", giftListId.ToString(), sku, qty.ToString(CultureInfo.CreateSpecificCulture("en-US")), (orderId ?? 0).ToString()));
            #endregion
        }

        /// <summary>
        /// Adiciona um item na lista de presentes
        /// </summary>
        /// <param name="giftListId"></param>
        /// <param name="sku"></param>
        /// <param name="qty"></param>
        /// <param name="vtexClientId"></param>
        public GalritecApiResult AddItemGiftList(int giftListId, string sku, decimal qty, int? vtexClientId = null)
        {
            #region Chamada_
            return GetAsync<GalritecApiResult>(String.Format("api/GiftList/AddItemGiftList?giftListId={0}&sku={1}&qty={2}&vtexClientId={3}", giftListId.ToString(), sku, qty.ToString(CultureInfo.CreateSpecificCulture("en-US")), (vtexClientId ?? 0).ToString()));
            #endregion
        }


        /// <summary>
        /// Remove item da giftlist
        /// </summary>
        /// <param name="giftListId"></param>
        /// <param name="sku"></param>
        /// <param name="qty"></param>
        public GalritecApiResult RemoveItemGiftList(int giftListId, string sku, decimal qty)
        {
            #region Chamada_
            return GetAsync<GalritecApiResult>(String.Format("api/GiftList/RemoveItemGiftList?giftListId={0}&sku={1}&qty={2}", giftListId.ToString(), sku, qty.ToString(CultureInfo.CreateSpecificCulture("en-US"))));
            #endregion
        }


        /// <summary>
        /// Adiciona cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public AddCustomerResult AddCustomer(CreateCustomerRequest request)
        {
            #region Chamada_
            return PostAsync<AddCustomerResult>(String.Format("api/GiftList/AddCustomer"), request);
            #endregion
        }

        /// <summary>
        /// Adiciona endereço do cliente na lista de presente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult AddCustomerAddress(VtexAddress request)
        {
            #region Chamada_
            return PostAsync<GalritecApiResult>(String.Format("api/GiftList/AddCustomerAddress"), request);
            #endregion
        }
        /// <summary>
        /// Consulta o cliente na VTEX
        /// </summary>
        /// <param name="customerDocument"></param>
        /// <param name="customerEmail"></param>
        /// <param name="profileUserId"></param>
        /// <returns></returns>
        public GetCustomerByDocumentResult GetCustomerByDocument(string customerDocument, string customerEmail, string profileUserId = null)
        {
            #region Chamada_
            return GetAsync<GetCustomerByDocumentResult>(String.Format("api/GiftList/GetCustomerByDocument?customerDocument={0}&customerEmail={1}&profileUserId={2}", customerDocument, customerEmail, profileUserId));
            #endregion
        }

        /// <summary>
        /// Consulta o endereço por meio de um VTEX_ID do cliente
        /// </summary>
        /// <param name="customerDocument"></param>
        /// <param name="vtexId"></param>
        public CustomerAddressVtexResult GetCustomerAddress(string customerDocument, string vtexId)
        {
            #region Chamada_
            return GetAsync<CustomerAddressVtexResult>(String.Format("api/GiftList/GetCustomerAddress?customerDocument={0}&vtexId={1}", customerDocument, vtexId));
            #endregion
        }

        /// <summary>
        /// Modifica o cliente pelo ID do VTEX e documento do cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult ModifyCustomer(VtexCustomer request)
        {
            #region Chamada_
            return PostAsync<GalritecApiResult>(String.Format("api/GiftList/ModifyCustomer"), request);
            #endregion
        }

        /// <summary>
        /// Modifica o endereço do cliente pelo ID do VTEX e documento do cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult ModifyCustomerAddress(VtexAddress request)
        {
            #region Chamada_
            return PostAsync<GalritecApiResult>(String.Format("api/GiftList/ModifyCustomerAddress"), request);
            #endregion
        }


        /// <summary>
        /// Busca produtos na VTEX
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ProductResult GetProducts(GiftListItemSkuList request)
        {
            #region Chamada_
            return PostAsync<ProductResult>(String.Format("api/GiftList/GetProducts"), request);
            #endregion
        }


        /// <summary>
        /// Remove convidado da lista
        /// </summary>
        /// <param name="GiftListMemberId"></param>
        /// <param name="GiftListId"></param>
        public GalritecApiResult RemoveMemberList(int GiftListMemberId, int GiftListId)
        {
            #region Chamada_
            return GetAsync<GalritecApiResult>(String.Format("api/GiftList/RemoveMemberList?GiftListMemberId={0}&GiftListId={1}", GiftListMemberId.ToString(), GiftListId.ToString()));
            #endregion
        }
        #endregion

        #region PreSale_
        /// <summary>
        /// Cria uma nova venda
        /// </summary>
        /// <param name="preSaleNumber">Número da Pré-Venda</param>
        /// <param name="saleCategoryId">ID da Categoria de Venda</param>
        /// <param name="customerDocument">Documento do Cliente</param>
        /// <param name="salesmanCode">Código do Vendedor</param>
        /// <param name="consultaCliente">Define se vai ser criado em cima de consulta cliente</param>
        /// <returns></returns>
        public PreSaleResult CreateNewPreSale(string preSaleNumber = null
            , int? saleCategoryId = null
            , string customerDocument = null
            , string salesmanCode = null
            , bool consultaCliente = true)
        {
            #region Chamada_

            // A null saleCategoryId is sent as 0. The boolean is sent as "True" or "False".
            return GetAsync<PreSaleResult>("api/PreSale/CreateNewPreSale?preSaleNumber=" + preSaleNumber + "&saleCategoryId=" + (saleCategoryId ?? 0)
                    + "&customerDocument=" + customerDocument + "&salesmanCode=" + salesmanCode + "&consultaCliente=" + consultaCliente);

            #endregion
        }
        /// <summary>
        /// Obtém uma pré-venda pelo ID ou Número
        /// </summary>
        /// <param name="preSaleId">ID da Venda</param>
        /// <param name="preSaleNumber">Número da Venda</param>
        /// <returns></returns>
        public PreSaleResult GetPreSale(int? preSaleId = null, string preSaleNumber = null)
        {
            #region Chamada_

            // A null preSaleId is sent as an empty parameter value.
            return GetAsync<PreSaleResult>("api/PreSale/GetPreSale?preSaleId=" + preSaleId + "&preSaleNumber=" + preSaleNumber);

            #endregion
        }

        /// <summary>
        /// Adiciona um item na venda
        /// </summary>
        /// <param name="preSaleId">ID Obtido no CreateNewPreSale</param>
        /// <param name="sku">SKU do Produto ou Código do Barras</param>
        /// <param name="qty">Quantidade da venda do Produto</param>
        /// <param name="productType">Tipo do Produto, utilizado para geração da visualização da ixmeto de mercadoria e serviços onde o Product é utilizado</param>
        /// <param name="getPreSale">Força retorno total da PreSale para atualizar informações dos itens caso aplicavel</param>
        /// <param name="vitrine">Definirá o preço de venda como sendo o ultimo preço de venda do produto em vendas que finalizaram</param>        
        /// <param name="giftListId">Identificador da Lista de Presente que originou o item</param>
        /// <returns></returns>
        public AddItemResult AddItem(int preSaleId, string sku, decimal qty, ItemSaleTypeEnum productType, bool getPreSale = false, bool vitrine = false, int? giftListId = null)
        {
            #region Chamada_

            // productType is sent as its byte value. qty uses en-US, so its decimal separator is
            // a dot.
            return GetAsync<AddItemResult>(String.Format("api/PreSale/AddItem?preSaleId={0}&sku={1}&qty={2}&productType={3}&getPreSale={4}&vitrine={5}&giftListId={6}"
                                                        , preSaleId.ToString()
                                                        , sku
                                                        , qty.ToString(CultureInfo.CreateSpecificCulture("en-US"))
                                                        , (byte)productType
                                                        , getPreSale.ToString()
                                                        , vitrine.ToString()
                                                        , (giftListId ?? 0).ToString()));

            #endregion
        }

        /// <summary>
        /// Altera a quantidade de um item
        /// </summary>
        /// <param name="preSaleId">Número da Pré-Venda</param>
        /// <param name="saleItemId">ID do Item</param>
        /// <param name="qty">Quantidade</param>
        /// <param name="getPreSale">Define se retorna as informações detalhadas da venda</param>
        /// <returns></returns>
        public PreSaleResult ChangeItemQuantity(int preSaleId, Int64 saleItemId, decimal qty, bool getPreSale = false)
        {
            #region Chamada_

            return GetAsync<PreSaleResult>(String.Format("api/PreSale/ChangeItemQuantity?preSaleId={0}&saleItemId={1}&qty={2}&getPreSale={3}", preSaleId.ToString(), saleItemId.ToString(), qty.ToString(CultureInfo.CreateSpecificCulture("en-US")), getPreSale.ToString()));

            #endregion
        }

        /// <summary>
        /// Define um desconto na pré-venda
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SetDiscountResult SetDiscount(PreSaleDiscountRequest request)
        {
            #region Chamada_

            // The route is "SetDiscountResult", not "SetDiscount".
            return PostAsync<SetDiscountResult>(String.Format("api/PreSale/SetDiscountResult"), request);
            #endregion
        }

        /// <summary>
        /// Define um desconto em um item na pré-venda
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SetItemDiscountResult SetItemDiscount(PreSaleItemDiscountRequest request)
        {
            #region Chamada_

            return PostAsync<SetItemDiscountResult>(String.Format("api/PreSale/SetItemDiscount"), request);
            #endregion
        }

        /// <summary>
        /// Cancelar uma venda
        /// </summary>
        /// <param name="saleId">Obtido no CreateNewPreSale</param>
        /// <param name="reason">Obtido através do GetDomainList OrderCancelTypeEnum</param>
        /// <returns></returns>
        public GalritecApiResult Cancel(int saleId, SaleCancelReasonEnum reason)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>("api/PreSale/Cancel?saleId=" + saleId + "&reason=" + (byte)reason);

            #endregion
        }

        /// <summary>
        /// Altera o estado da venda ou pré venda
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult ChangeState(PreSaleStateRequest request)
        {
            #region Chamada_

            return PostAsync<GalritecApiResult>(String.Format("api/PreSale/ChangeState"), request);
            #endregion
        }

        /// <summary>
        /// Cancela um item da venda
        /// </summary>
        /// <param name="saleItemId">ID do Item</param>
        /// <returns></returns>
        public GalritecApiResult CancelItem(Int64 saleItemId)
        {
            #region Chamada_

            return GetAsync<GalritecApiResult>("api/PreSale/CancelItem?saleItemId=" + saleItemId);

            #endregion
        }

        /// <summary>
        /// Altera o cliente da venda
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult SetCustomerOnSale(PreSaleCustomerRequest request)
        {
            #region Chamada_

            return PostAsync<GalritecApiResult>(String.Format("api/PreSale/SetCustomerOnSale"), request);
            #endregion
        }
        /// <summary>
        /// Obtém informação do estado atual da venda
        /// </summary>
        /// <param name="saleId">Número da Venda</param>
        /// <returns></returns>
        public PreSaleStateResult GetSaleState(int saleId)
        {
            return GetAsync<PreSaleStateResult>("api/PreSale/GetSaleState?saleId=" + saleId);
        }

        /// <summary>
        /// Atualiza numero da pre-venda no backend
        /// </summary>
        /// <param name="saleId">Número da Venda</param>
        /// <param name="preSaleNumber">Numero da pre-venda</param>
        /// <returns></returns>
        public GalritecApiResult SavePreSaleNumber(Int64 saleId, string preSaleNumber)
        {
            return GetAsync<GalritecApiResult>("api/PreSale/SavePreSaleNumber?saleId=" + saleId + "&preSaleNumber=" + preSaleNumber);
        }

        /// <summary>
        /// Obtém lista das últimas pré-vendas a partir de uma data ou número de venda
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public PreSaleListResult GetPreSaleList(SearchPreSaleRequest request)
        {
            #region Chamada_

            return PostAsync<PreSaleListResult>(String.Format("api/PreSale/GetPreSaleList"), request);
            #endregion
        }

        /// <summary>
        /// Obtém as categorias de venda
        /// </summary>
        /// <returns></returns>
        public SaleCategoryResult GetSaleCategory()
        {

            return GetAsync<SaleCategoryResult>("api/PreSale/GetSaleCategory");
        }
        /// <summary>
        /// Atualizar as formas de pagamento escolhidas pelo cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public AddPaymentResult AddPayment(Galritec.Model.AddPaymentRequest request, bool getPreSale = false)
        {
            #region Chamada_

            // getPreSale is not sent; only the request body goes to the server.
            return PostAsync<AddPaymentResult>("api/PreSale/AddPayment", request);

            #endregion
        }
        /// <summary>
        /// Cancela um pagamento da venda
        /// </summary>
        /// <param name="paymentId"></param>
        /// <param name="getPreSale"></param>
        /// <returns></returns>
        public PreSaleResult CancelPayment(int paymentId, bool getPreSale = false)
        {
            #region Chamada_

            return GetAsync<PreSaleResult>("api/PreSale/CancelPayment?paymentId=" + paymentId + "&getPreSale=" + getPreSale.ToString());

            #endregion
        }
        /// <summary>
        /// Lista os terminais da tabela StoreTerminal para integração tablet x caixa
        /// </summary>
        /// <returns></returns>
        public StoreTerminalListResult GetStoreTerminalList()
        {
            #region Chamada_

            return GetAsync<StoreTerminalListResult>("api/PreSale/GetStoreTerminalList");
            #endregion
        }

        /// <summary>
        /// Relaciona o dispositivo tablet com o terminal/caixa
        /// </summary>
        /// <param name="storeTerminalId"></param>
        /// <param name="ip"></param>
        /// <param name="hostname"></param>
        /// <param name="deviceUid"></param>
        /// <param name="osVersion"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public ClienteAppResult ConfigureTerminal(int storeTerminalId, string ip, string hostname, string deviceUid = "", string osVersion="", string clientVersion="1.0.0")
        {
            #region Chamada_

            return GetAsync<ClienteAppResult>("api/PreSale/ConfigureTerminal?storeTerminalId=" + storeTerminalId
                + "&ip=" + ip
                + "&hostname=" + hostname
                + "&deviceUid=" + deviceUid
                + "&osVersion=" + osVersion
                + "&clientVersion=" + clientVersion);
            #endregion
        }

        /// <summary>
        /// Libera o tablet do tablet/caixa
        /// </summary>
        /// <param name="storeTerminalId"></param>
        /// <returns></returns>
        public ClienteAppResult ReleaseTerminal(int storeTerminalId)
        {
            #region Chamada_

            return GetAsync<ClienteAppResult>("api/PreSale/ReleaseTerminal?storeTerminalId=" + storeTerminalId);

            #endregion
        }

        /// <summary>
        /// Tablet: Confirmar operação e checar status
        /// </summary>
        /// <param name="nsu"></param>
        /// <param name="saleNumber"></param>
        /// <returns></returns>
        public ConfirmOperationResult ConfirmOperation(string nsu, string saleNumber)
        {
            #region Chamada_

            return GetAsync<ConfirmOperationResult>(String.Format("api/PreSale/ConfirmOperation?nsu={0}&saleNumber={1}", nsu, saleNumber));

            #endregion
        }

        /// <summary>
        /// Simula uma venda de e-commerce e obtém as distribuições, serviço e custo de frete para o cliente
        /// </summary>
        /// <param name="preSaleId"></param>
        /// <returns></returns>    
        public PreSaleSimulateEcommerceResult SimulateEcommerce(Int32 preSaleId)
        {
            #region Chamada_

            return GetAsync<PreSaleSimulateEcommerceResult>(String.Format("api/PreSale/SimulateEcommerce?preSaleId={0}", preSaleId));
            #endregion
        }

        /// <summary>
        /// Gera o fornecimento e redirecionamento para as lojas retornados pela SimulateEcommerce no PRESALE
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>    
        public PreSaleSubmitEcommerceResult SubmitEcommerce(PreSaleSubmitEcommerceRequest request)
        {
            #region Chamada_

            return PostAsync<PreSaleSubmitEcommerceResult>(String.Format("api/PreSale/SubmitEcommerce"), request);
            #endregion
        }

        /// <summary>
        /// Consulta dados de compras e de pagamentos da troca pela loja e numero da pre-venda
        /// </summary>
        /// <param name="nsu"></param>
        /// <param name="preSaleNumber"></param>
        /// <returns></returns>
        public GetCustomerChangeDetailResult GetCustomerChangeDetail(string nsu, string preSaleNumber)
        {
            #region Chamada_

            return GetAsync<GetCustomerChangeDetailResult>(String.Format("api/PreSale/GetCustomerChangeDetail?nsu={0}&preSaleNumber={1}", nsu, preSaleNumber));
            #endregion
        }


        /// <summary>
        /// Chama a API para resgatar os pontos no conecta de acordo com a loja visitada
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public LoyaltyRedeemPointsResult LoyaltyRedeemPoints(LoyaltyRedeemPointsRequest request)
        {
            #region Chamada_
            return PostAsync<LoyaltyRedeemPointsResult>(String.Format("api/PreSale/LoyaltyRedeemPoints"), request);
            #endregion
        }

        /// <summary>
        /// Processamento da Operação
        /// Fidelidade e crédito
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public PreSaleSubmitEcommerceResult ProcessaOperacao(PreSaleSubmitEcommerceRequest operation)
        {
            #region Chamada_

            return PostAsync<PreSaleSubmitEcommerceResult>(String.Format("api/presale/ProcessaOperacao"), operation);
            #endregion
        }

        /// <summary>
        /// Consulta status das operações em aberto do caixa
        /// </summary>
        /// <param name="preSaleId"></param>
        /// <returns></returns>
        public VerifyPreSaleResult VerifyPreSale(int preSaleId)
        {
            #region Chamada_

            return GetAsync<VerifyPreSaleResult>(String.Format("api/presale/VerifyPreSale?preSaleId={0}", preSaleId));
            #endregion
        }
        #endregion

        #region Product_
        /// <summary>
        /// Obtém informações do produto pelo SKU
        /// </summary>
        /// <param name="code"></param>
        /// <param name="productId"></param>
        /// <param name="barcodeId"></param>
        /// <param name="includeRelation"></param>
        /// <param name="includeImage"></param>
        /// <param name="barcode"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public ProductResult GetProduct(string code, int? productId, int? barcodeId, bool includeRelation = false, bool includeImage = false, 
                                        string barcode = "", string description = "", int numberLines = 20)
        {
            #region Chamada_

            // Null ids are sent as 0. Only description is URL-encoded, so spaces or & in code or
            // barcode change the query.
            return GetAsync<ProductResult>("api/Product/GetProduct?code=" + code + "&productId=" + (productId ?? 0) + "&barcodeId=" + (barcodeId ?? 0) 
                + "&includeRelation=" + includeRelation + "&includeImage=" + includeImage + "&barcode=" + barcode + "&description=" + Uri.EscapeDataString(description ?? "")
                + "&numberLines=" + numberLines);

            #endregion
        }

        /// <summary>
        /// Busca de produtos por texto
        /// </summary>
        /// <param name="product">Texto a ser pesquisado</param>
        /// <param name="numberLines">Numero de linhas retornadas</param>
        /// <returns></returns>
        public ProductResult SearchProduct(string product, int numberLines = 1)
        {
            #region Chamada_

            return GetAsync<ProductResult>("api/Product/SearchProduct?product=" + product + "&numberLines=" + numberLines);

            #endregion
        }

        /// <summary>
        /// Retorna lista de produtos para o cliente
        /// </summary>
        /// <param name="product"></param>
        /// <param name="numberLines"></param>
        /// <returns></returns>
        public ProductResult GetProductRelation(string product, int numberLines = 5)
        {
            #region Chamada_

            return GetAsync<ProductResult>("api/Product/GetProductRelation?product=" + product + "&numberLines=" + numberLines);
            #endregion
        }

        /// <summary>
        /// Chama a API para Consultar estoque do produto
        /// </summary>
        /// <returns></returns>
        public ProductStoreInventoryResult GetProductInventory()
        {
            #region Chamada_
            return GetAsync<ProductStoreInventoryResult>(String.Format("api/Product/GetProductInventory"));
            #endregion
        }

        /// <summary>
        /// Lista os Estoques da Rede por Produto
        /// </summary>
        /// <param name="barcodeId">Identificador técnico do código de barras</param>
        /// <param name="storeId">Identificador técnico da Loja</param>
        /// <returns></returns>
        public GetEcommerceInventoryResult GetProductInventory(int barcodeId, int storeId)
        {
            #region Chamada_
            return GetAsync<GetEcommerceInventoryResult>(string.Format("api/Product/GetProductInventory?barcodeId={0}&storeId={1}", barcodeId, storeId));
            #endregion
        }

        /// <summary>
        /// Obtém as categorias cadastradas no tenant
        /// </summary>
        public GetTenantCategoryNameResult GetTenantCategoryName()
        {
            #region Chamada_
            // The route name ends in "Result", matching the server endpoint.
            return GetAsync<GetTenantCategoryNameResult>(String.Format("api/Product/GetTenantCategoryNameResult"));
            #endregion
        }

        /// <summary>
        /// Obtém informações de pesquisa de tamanhos e cores de um produto e a relação de lojas onde esta localizada a mercadoria
        /// </summary>
        /// <returns></returns>
        public ProductInventoryGridResult GetProductInventoryGrid(string codSku, int? productId = null)
        {
            #region Chamada_
            return GetAsync<ProductInventoryGridResult>(string.Format("api/Product/GetProductInventoryGrid?codSku={0}&productId={1}", codSku, (productId ?? 0)));
            #endregion
        }

        #endregion
        #region SalesmanApp
        /// <summary>
        /// Retorna as informacões da home do Salesman
        /// </summary>
        /// <param name="userId">Opcional, id do usuário que deseja conferir os dados, caso não seja informado utiliza o usuário do token</param>
        /// <returns></returns>
        public GetDashboardInfoResult GetDashboardInfo(int userId = 0)
        {
            #region Chamada_
            return GetAsync<GetDashboardInfoResult>("api/SalesmanApp/GetDashboardInfo?userId=" + userId);
            #endregion
        }

        /// <summary>
        /// Retorna a venda atual, objetivo da loja e ranking
        /// </summary>
        /// <param name="userId">Opcional, id do usuário que deseja conferir os dados, caso não seja informado utiliza o usuário do token</param>
        /// <returns></returns>
        public GetDashboardResult GetDashboard(int userId = 0, float? latitude = null, float? logintude = null)
        {
            #region Chamada_
            // Null coordinates are sent as 0. The parameter names must match the server exactly,
            // including the spelling "logintude".
            return GetAsync<GetDashboardResult>("api/SalesmanApp/GetDashboard?userId=" + userId + "&latitude=" + (latitude ?? 0).ToString(CultureInfo.CreateSpecificCulture("en-US")) + "&logintude=" + (logintude ?? 0).ToString(CultureInfo.CreateSpecificCulture("en-US")));
            #endregion
        }

        /// <summary>
        /// Retorna as Vendas atuais, metas e ranking do Salesman, apenas KPIs, onde User é o usuário que está sendo consultado/alterado
        /// </summary>
        /// <param name="userId">Opcional, id do usuário que deseja conferir os dados, caso não seja informado utiliza o usuário do token</param>
        /// <returns></returns>
        public GetSalesmanSalesResult GetSalesmanSales(int userId = 0)
        {
            #region Chamada_
            return GetAsync<GetSalesmanSalesResult>("api/SalesmanApp/GetSalesmanSales?userId=" + userId);
            #endregion
        }

        /// <summary>
        /// Retorna as Vendas atuais, metas e ranking do Salesman, Hierarquia, onde User é o usuário que está sendo consultado/alterado
        /// </summary>
        /// <param name="userId">Opcional, id do usuário que deseja conferir os dados, caso não seja informado utiliza o usuário do token</param>
        /// <returns></returns>
        public GetHierarchySalesResult GetHierarchySales(int userId = 0)
        {
            #region Chamada_
            return GetAsync<GetHierarchySalesResult>("api/SalesmanApp/GetHierarchySales?userId=" + userId);
            #endregion
        }

        /// <summary>
        /// EXIBE O RANKING DE PRODUTOS, onde User é o usuário que está sendo consultado/alterado
        /// </summary>
        /// <param name="userId">Opcional, id do usuário que deseja conferir os dados, caso não seja informado utiliza o usuário do token</param>
        /// <returns></returns>
        public GetRankingProductResult GetRankingProduct(int userId = 0)
        {
            #region Chamada_
            return GetAsync<GetRankingProductResult>("api/SalesmanApp/GetRankingProduct?userId=" + userId);
            #endregion
        }

        /// <summary>
        /// Pegar campanhas de loja válidas
        /// </summary>
        /// <returns></returns>
        public EnumStoreCampaignResult EnumStoreCampaign()
        {
            #region Chamada_
            return GetAsync<EnumStoreCampaignResult>("api/SalesmanApp/EnumStoreCampaign");
            #endregion
        }

        #region Customer_
        /// <summary>
        /// Buscar clientes com filtros
        /// </summary>
        /// <param name="searchText">Linha de texto conforme descrito no ponto: 6.11-ptbr</param>
        /// <param name="offset">Somente se o campo Rows não estiver vazio, página onde a pesquisa deverá parar</param>
        /// <param name="rows">Linhas por página para o caso de utilizar paginação</param>
        /// <returns></returns>
        public SearchCustomerResult SearchCustomer(string searchText, int offset = 1, int rows = 0)
        {   
            #region Chamada_
            // offset is used only when rows is greater than 0. The default rows = 0 means no
            // paging.
            return GetAsync<SearchCustomerResult>("api/SalesmanApp/SearchCustomer?searchText=" + Uri.EscapeDataString(searchText ?? "") + "&offset=" + offset + "&rows=" + rows);
            #endregion
        }

        /// <summary>
        /// Buscar clientes por Identificador
        /// </summary>
        /// <param name="id">Identificador do cliente</param>
        /// <returns></returns>
        public GetCustomerResult GetCustomer(int id, DateTime? date = null)
        {  
            #region Chamada_
            // A null date is sent as an empty value. A set date is sent as yyyy-MM-dd.
            return GetAsync<GetCustomerResult>("api/SalesmanApp/GetCustomer?id=" + id + "&date=" + (date == null ? "" : ((DateTime)date).ToString("yyyy-MM-dd")));
            #endregion
        }

        /// <summary>
        /// Salva cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public SaveCustomerResult SaveCustomer(SaveCustomerRequest request)
        {
            #region Chamada_
            return PostAsync<SaveCustomerResult>("api/SalesmanApp/SaveCustomer", request);
            #endregion
        }

        /// <summary>
        /// Retorna em quais campanhas o cliente está elegível
        /// </summary>
        /// <returns></returns>
        public GetEligibleCampaignResult GetElegibleCampaign()
        {  
            #region Chamada_
            return GetAsync<GetEligibleCampaignResult>("api/SalesmanApp/GetElegibleCampaign");
            #endregion
        }

        /// <summary>
        /// Retorna as últimas 2 atividades e deve retornar uma flag informando se as ultimas 2. são do mesmo dia;
        /// </summary>
        /// <param name="id">Código do cliente</param>
        /// <returns></returns>

        public GetCustomerActivityResult GetCustomerActivity(int id)
        {  
            #region Chamada_
            return GetAsync<GetCustomerActivityResult>("api/SalesmanApp/GetCustomerActivity?id="+id);
            #endregion
        }

        /// <summary>
        /// Consultar produtos em lista de desejos
        /// </summary>
        /// <param name="searchText">Linha de texto conforme descrito no ponto: 6.11-ptbr</param>
        /// <returns></returns>
        public SearchProductResult SearchProduct(string searchText)
        {  
            #region Chamada_
            return GetAsync<SearchProductResult>("api/SalesmanApp/SearchProduct?searchText="+ searchText);
            #endregion
        }

        /// <summary>
        /// Obtém as notas que um vendedor inseriu no cadastro de um cliente
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GetCustomerNotesResult GetCustomerNotes(Galritec.Callback.SalesmanApp.GetCustomerNotesRequest request)
        {
            #region Chamada_
            return PostAsync<GetCustomerNotesResult>("api/SalesmanApp/GetCustomerNotes", request);
            #endregion
        }
        
        #endregion
        #region Products_
        /// <summary>
        /// Obtem informações de um produto
        /// </summary>
        /// <param name="id">Código do produto</param>
        /// <returns></returns>
        public GetProductResult GetProduct(int id)
        { 
            #region Chamada_
            return GetAsync<GetProductResult>("api/SalesmanApp/GetProduct?id=" + id);
            #endregion
        }

        #endregion
        #region Activity_

        /// <summary>
        /// Obtem os tipos de atividade
        /// </summary>
        /// <returns></returns>
        public GetActivityResult GetActivity()
        { 
            #region Chamada_
            return GetAsync<GetActivityResult>("api/SalesmanApp/GetActivity");
            #endregion
        }
        
        /// <summary>
        /// Lista os tipos de atividade para o cliente, quando definido
        /// </summary>
        /// <returns></returns>
        public GetCustomerActivityTypeResult GetCustomerActivityType()
        {
            #region Chamada_
            return GetAsync<GetCustomerActivityTypeResult>("api/SalesmanApp/GetCustomerActivityType");
            #endregion
        }

        /// <summary>
        /// Registra atividades que os vendedores fizeram
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public RegisterActivityResult RegisterActivity(Galritec.Callback.SalesmanApp.RegisterActivityRequest request)
        {  
            #region Chamada_
            return PostAsync<RegisterActivityResult>("api/SalesmanApp/RegisterActivity", request);
            #endregion
        }

        /// <summary>
        /// Consultar atividades que os vendedores fizeram dentro do período e obter informações de sincronização
        /// </summary>
        /// <param name="startDate">Data de início</param>
        /// <param name="endDate">Data final</param>
        /// <returns></returns>
        public SearchActivityResult SearchActivity(DateTime startDate, DateTime endDate)
        {  
            #region Chamada_
            // Only the dates are sent, as yyyy-MM-dd; the time parts of startDate and endDate are
            // dropped.
            return GetAsync<SearchActivityResult>("api/SalesmanApp/SearchActivity?startDate=" + startDate.ToString("yyyy-MM-dd") + "&endDate=" + endDate.ToString("yyyy-MM-dd"));
            #endregion
        }

        #endregion
        #region Operations_

        /// <summary>
        /// Inicia a Venda no SalesmanApp, caso em app de Controle de Estoque irá retornar as informações  do produto também;
        /// Caso voltar com erro EstoqueNotDefinido em código é preciso abrir um pop para usuário informar o estoque que ele está alterando;
        /// Após informar o estoque ele deve chamar novamente esta função informando o parâmentro storeCode, efetuando a alteração do estoque;
        /// se não existir mais produtos da loja informada  devolver erro EstoqueFinalizadoNaIniciarOperacao;
        /// Os itens dos pedidos de venda e compra serão enviados na ordem original em que foram abertos nas respectivas transações, é necessário reordernar os itens pelo identificador priceTableId COMPRA = 10 e VENDA = 11, para exibì-los no aplicativo como solicitado pela loja.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public StartOperationResult StartOperation(Galritec.Callback.SalesmanApp.StartOperationRequest request)
        { 
            #region Chamada_
            return PostAsync<StartOperationResult>("api/SalesmanApp/StartOperation", request);
            #endregion
        }

        /// <summary>
        /// Edita a operação atual no SalesmanApp, caso em app de Controle de Estoque irá retornar as informações  do produto também;
        /// Caso voltar com erro EstoqueNotDefinido em código é preciso abrir um pop para usuário informar o estoque que ele está alterando;
        /// Após informar o estoque ele deve chamar novamente esta função informando o parâmentro storeCode, efetuando a alteração do estoque;
        /// se não existir mais produtos da loja informada  devolver erro EstoqueFinalizadoNaIniciarOperacao
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public EditOperationResult EditOperationItem(Galritec.Callback.SalesmanApp.EditOperationRequest request)
        {  
            #region Chamada_
            return PostAsync<EditOperationResult>("api/SalesmanApp/EditOperationItem", request);
            #endregion
        }

        /// <summary>
        /// Finaliza a inclusão/seleção dos itens caso estiver tudo correto e faz o processamento do mesmo;
        /// os itens da Operação após fazer o EndOperation na venda serão enviados na ordem em que foram efetivamente vendidos, sem reordenação pelo backend.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public EndOperationResult EndOperation(Galritec.Callback.SalesmanApp.EndOperationRequest request)
        {
            #region Chamada_
            // The route ends in "EndOperationResult", not "EndOperation".
            return PostAsync<EndOperationResult>("api/SalesmanApp/EndOperationResult", request);
            #endregion
        }

        #endregion

        #region Permission_

        /// <summary>
        /// Obtem permissões do usuário logado
        /// </summary>
        /// <returns></returns>
        public ConectaPermissionResult GetConectaPermission()
        {  
            #region Chamada_
            return GetAsync<ConectaPermissionResult>("api/SalesmanApp/GetConectaPermission");
            #endregion
        }

        #endregion

        #region Token_
        /// <summary>
        /// Verifica no token se a pessoa tem acesso a campanha escolhida
        /// </summary>
        /// <param name="token"></param>
        /// <param name="firstAccess">True caso não queira gerar token novamente (Apenas primeiro acesso de Vendedor)</param>
        /// <returns></returns>
        public CheckConectaTokenResult CheckConectaToken(string token, bool firstAccess)
        { 
            #region Chamada_
            return GetAsync<CheckConectaTokenResult>("api/Account/CheckConectaToken?token=" + token + "&firstAccess=" + firstAccess);
            #endregion
        }
        #endregion

        #endregion

        #region Credit

        #region GetCreditBalance

        /// <summary>
        /// Consulta do Saldo de Crédito do Cliente na loja
        /// </summary>
        /// <param name="customerDocument"></param>
        /// <param name="storeCode"></param>
        /// <returns></returns>
        public GetBalanceResult GetCreditBalance(string customerDocument, string storeCode)
        {
            #region Chamada_
            return GetAsync<GetBalanceResult>(string.Format("api/credit/GetCreditBalance?customerDocument={0}&storeCode={1}", customerDocument, storeCode));
            #endregion
        }
        #endregion //GetCreditBalance

        #region StartCreditTransaction

        /// <summary>
        /// Inicia a transação de crédito e envia token para o cliente.
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public CreditTransactionResult StartCreditTransaction(CreditTransactionRequest request)
        {
            #region Chamada_
            return PostAsync<CreditTransactionResult>("api/credit/StartCreditTransaction", request);
            #endregion
        }
        #endregion //StartCreditTransaction

        #region ConfirmCreditTransaction

        /// <summary>
        /// Confirmação da operação de crédito
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult ConfirmCreditTransaction(ConfirmCreditTransactionRequest request)
        {
            #region Chamada_
            return PostAsync<GalritecApiResult>("api/credit/ConfirmCreditTransaction", request);
            #endregion
        }
        #endregion //ConfirmCreditTransaction

        #region CancelCreditTransaction

        /// <summary>
        /// Cancela uma transação de crédito
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public GalritecApiResult CancelCreditTransaction(CancelCreditTransactionRequest request)
        {
            #region Chamada_
            return PostAsync<GalritecApiResult>("api/credit/CancelCreditTransaction", request);
            #endregion
        }
        #endregion //CancelCreditTransaction
        #endregion //Credit


        #region Base
        
        /// <summary>
        /// Url da conexão
        /// </summary>
        public String Url
        {
            get
            {
                // The getter does not return the value stored by the setter. Every request goes to
                // the address built from UserName, and _Url is used only in the retry error
                // message.
                return ConfigSettings.GetUrlDefault(this.UserName);
            }
            set
            {
                // The stored value feeds only that message text; assigning Url does not change
                // where requests are sent.
                _Url = value;
            }
        }

        /// <summary>
        /// Usuário
        /// </summary>
        public String UserName { get; set; }

        /// <summary>
        /// Senha
        /// </summary>
        public String Password { get; set; }

        /// <summary>
        /// Se esta autorizado com o servidor de acordo com o ultimo request
        /// </summary>
        public Boolean Authorized { get; set; } = true;

        /// <summary>
        /// Identificador registrado do cliente no Galritec Server
        /// </summary>
        public String ClientId { get; set; }

        /// <summary>
        /// Código da loja
        /// </summary>
        public String StoreCode { get; set; }

        /// <summary>
        /// Número da Loja no Caixa
        /// </summary>
        public String TerminalCode { get; set; }

        /// <summary>
        /// Nome da aplicação
        /// </summary>
        public String SourcePos { get; set; }

        /// <summary>
        /// Versão do Client usado
        /// </summary>
        public String ClientRevision { get; set; }

        /// <summary>
        /// String de conexão com o banco de dados local do cliente
        /// </summary>
        public String LocalConnectionString { get; set; }

        /// <summary>
        /// Configura se mantém o cliente sempre online no SetClientOnline();
        /// </summary>
        public Boolean KeepOnline { get; set; }
        #endregion

        #region Construtor
        /// <summary>
        /// Construtor da interface de comunicação com o servidor Conecta
        /// </summary>
        /// <param name="url">Url para a comunicação</param>
        /// <param name="clientId">Identificador registrado do cliente no Galritec Server</param>
        /// <param name="clientRevision">Versão do Client usado</param>
        /// <param name="username">Usuário para a API</param>
        /// <param name="password">Senha para a API</param>
        /// <param name="storeCode">Código da loja</param>
        /// <param name="terminalCode">Número da Loja no Caixa</param>
        /// <param name="sourcePos">Nome da aplicação</param>
        /// <param name="localConnectionString">String de conexão com o banco de dados local do cliente</param>
        /// <param name="timeout">Tempo de espera</param>
        public GalritecServiceClient(String url, String username, String password, String clientId, String clientRevision, String storeCode, String terminalCode, String sourcePos, String localConnectionString, int timeout = 15, bool keepOnline = false, int maxRetries = 1)
        {
            UserName = username;
            Password = password;
            ClientId = clientId;
            StoreCode = storeCode;
            TerminalCode = terminalCode;
            SourcePos = sourcePos;
            LocalConnectionString = localConnectionString;
            // Url is assigned after UserName because the Url getter builds its value from
            // UserName.
            Url = url;
            KeepOnline = keepOnline;
            _maxRetries = maxRetries;

            // Default network credentials are assigned to the process-wide default proxy. This
            // affects every WebRequest and HttpClient in the process that uses that proxy, not
            // only this client.
            if (WebRequest.DefaultWebProxy != null)
            {
                WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
            }

            // Redirects are not followed, so a 3xx reply reaches ParseErrorResult and becomes an
            // UnauthorizedAccessException. Passing true makes the HttpClient dispose the handler
            // along with itself.
            _Http = new HttpClient(new HttpClientHandler() { AllowAutoRedirect = false, UseProxy = true, Proxy = WebRequest.DefaultWebProxy }, true);
            _Http.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            // Turning off Expect: 100-continue sends POST bodies immediately instead of waiting
            // for the server's go-ahead.
            _Http.DefaultRequestHeaders.ExpectContinue = false;
            // timeout is in seconds. The default of 15 gives each single attempt up to 15 seconds,
            // so maxRetries = 3 can block for about 45 seconds.
            _Http.Timeout = TimeSpan.FromSeconds(timeout);

            // The token manager is built after all credentials and the Url are set, because it is
            // given this instance to read them from.
            tokenMananger = new TokenMananger(this);

        }
        #endregion

        #region Http_Request

        /// <summary>
        /// Metodo que executa HTTP Get
        /// </summary>
        /// <typeparam name="T">Tipo do Resultado</typeparam>
        /// <param name="url">Url da chamada</param>
        /// <returns>Navegação com retorno estruturado</returns>
        public T GetAsync<T>(String url) where T : new()
        {
            // Resetting here gives each public call a full set of attempts. Calls made in parallel
            // on the same instance share this counter.
            _attempt = 1;
            return SendAsync<T>(HttpMethod.Get, url);
        }

        /// <summary>
        /// Metodo que executa HTTP Post
        /// </summary>
        /// <typeparam name="T">Tipo do Resultado</typeparam>
        /// <param name="url">Url da chamada</param>
        /// <param name="content">Objeto a passar no body</param>
        /// <returns>Navegação com retorno estruturado</returns>
        public T PostAsync<T>(String url, object content) where T : new()
        { 
            // This is the same reset as in GetAsync, so POST calls also start with a full set of
            // attempts.
            _attempt = 1;
            return SendAsync<T>(HttpMethod.Post, url, content);
        }

        /// <summary>
        /// Metodo que executa HTTP
        /// </summary>
        /// <typeparam name="T">Tipo do Resultado</typeparam>
        /// <param name="method">Tipo de método de comunicação</param>
        /// <param name="url">Url da chamada</param>
        /// <returns>Navegação com retorno estruturado</returns>
        private T SendAsync<T>(HttpMethod method, String url, object content = null) where T : new()
        {
            // Any exception thrown inside this block, including the one raised when retries run
            // out, is caught below and turned into a result object. Callers therefore never see an
            // exception from this method; they see Result false and the message instead.
            try
            {
                // The previous response text is kept before it is cleared, so
                // NotAuthorizedAndCanRetry can tell whether the authorization-denied reply is
                // repeating.
                ResetResultText();
                // Credentials are checked and headers rebuilt once per call, before any attempt.
                // If authorization fails here, the catch below marks the client offline (unless
                // KeepOnline is set) without sending the request.
                CheckCredentials();

                // _attempt is a field, not a local, and GetAsync and PostAsync reset it to 1
                // before each call. With maxRetries = 1 the loop body runs once. With maxRetries =
                // 3 it runs at most three times, and only when Request or parsing throws.
                while (_attempt <= _maxRetries)
                {
                    // The counter is incremented before the request, so inside the catch "_attempt
                    // > _maxRetries" means the attempt just made was the last one allowed.
                    _attempt++;
                    try
                    {
                        var response = Request(method, url, content);

                        ExtractTextFromResponse(response);

                        if (response.IsSuccessStatusCode)
                        {
                            // Both a success and an error status leave the loop on the first
                            // response. Only exceptions cause another pass.
                            return ParseSuccessfulResult<T>(method, url, content);
                        }
                        else
                        {
                            // Mapped error statuses are turned into exceptions inside
                            // ParseErrorResult. Those exceptions are caught by the inner catch and
                            // retried while attempts remain.
                            return ParseErrorResult<T>(response, method, url, content);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Earlier failures are swallowed silently. Only the exception from the
                        // final attempt is wrapped and rethrown, with the last failure as its
                        // inner exception.
                        if (_attempt > _maxRetries)
                        {
                            // _Url holds the value last assigned through the Url setter, which may
                            // differ from the address the Url getter builds for the request.
                            throw new Exception(string.Format("O número de tentativas de conexão ao enpoint: {0} foi atingido", _Url), ex);
                        }
                    }
                }

            }
            //Não gerar exception, o erro é devolvido no próprio resultado
            catch (Exception ex)
            {
                // With KeepOnline set, failures still come back as an error result, but the global
                // online state is not changed.
                if (!KeepOnline)
                {
                    // The failing operation is passed on so the offline state can record which
                    // core method failed. URLs that match no known method are reported as Unknown.
                    Program.SetClientOffline(GetMethodFromUrl(url));
                }
                return ExceptionResult<T>(ex);
            }

            // This point is reached only when the loop ends without returning or throwing. That
            // happens when _maxRetries is below 1, or when _attempt already exceeds it on entry,
            // for example after a token-refresh re-entry. The result is then an empty object with
            // Result false and no message.
            var retorno = new T();
            SetStatusOfResult(retorno, false, null);
            return retorno;
        }

        /// <summary>
        /// Identifica o método chamado a partir da url
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public CoreMethods GetMethodFromUrl(string url)
        {
            // Order matters: "consultaclientecampanha" also contains "consultacliente", so the
            // campaign queries are tested first and ConsultaClienteCampanha and
            // ConsultaClienteCampanhaVencida are reported as ConsultaCampanha.
            if (url?.ToLower().Contains("consultacampanha") == true || url?.ToLower().Contains("consultaclientecampanha") == true)
            {
                return CoreMethods.ConsultaCampanha;
            }
            if (url?.ToLower().Contains("consultacliente") == true)
            {
                return CoreMethods.ConsultaCliente;
            }
            if (url?.ToLower().Contains("confirmaoperacao") == true)
            {
                return CoreMethods.ConfirmaOperacao;
            }
            if (url?.ToLower().Contains("processaoperacao") == true)
            {
                return CoreMethods.ProcessaOperacao;
            }
            return CoreMethods.Unknown;
        }

        private void ResetResultText()
        {
            _lastResultText = _resultText ?? String.Empty;
            _resultText = String.Empty;
        }

        private T ParseSuccessfulResult<T>(HttpMethod method, string url, object content) where T : new()
        {
            // Any URL containing "ping" anywhere, in any case, leaves the online state unchanged.
            // A successful Ping alone never brings the client back online.
            if (url?.ToLower()?.Contains("ping") == false)
            {
                Program.SetClientOnline();
            }

            // A 2xx reply can still carry the authorization-denied phrase in its body. In that
            // case the token is refreshed and the same request is sent again through SendAsync.
            // _attempt is not reset to 1 for this re-entry.
            if (NotAuthorizedAndCanRetry())
            {
                _token = tokenMananger.Refresh(_token);
                return SendAsync<T>(method, url, content);
            }

            // DeserializeAnonymousType is used with a fresh T only as a type template, so the body
            // is deserialized into T. An empty body yields null for reference types.
            var result = JsonConvert.DeserializeAnonymousType(_resultText, new T());
            return result;
        }

        private T ParseErrorResult<T>(HttpResponseMessage response, HttpMethod method, string url, Object content = null) where T : new()
        {
            switch (response.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    // A 401 triggers a refresh-and-resend only when the body contains the denied
                    // phrase and the previous response did not. Otherwise Authorized is cleared
                    // before throwing.
                    if (NotAuthorizedAndCanRetry())
                    {
                        _token = tokenMananger.Refresh(_token);
                        return SendAsync<T>(method, url, content);
                    }

                    Authorized = false;
                    throw new HttpRequestException(String.Format("{0} - Acesso negado. Verifique as credenciais.", response.StatusCode));

                // Problemas com requisição
                case HttpStatusCode.BadRequest:
                case HttpStatusCode.Forbidden:
                case HttpStatusCode.NotFound:
                case HttpStatusCode.RequestTimeout:

                // Problemas no servidor
                case HttpStatusCode.Conflict:
                case HttpStatusCode.Gone:
                case HttpStatusCode.InternalServerError:
                case HttpStatusCode.NotImplemented:
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.ServiceUnavailable:
                case HttpStatusCode.GatewayTimeout:
                case HttpStatusCode.HttpVersionNotSupported:
                    // These statuses all become HttpRequestException with the raw body appended.
                    // The body can be long or empty, and it ends up in the result Message.
                    throw new HttpRequestException(String.Format("{0} ({1}): {2}", response.ReasonPhrase, response.StatusCode, _resultText));

                default:
                    //Todo erro não identificado acima
                    string message = "";
                    try
                    {
                        // The body is parsed three times, once for each field name, and the three
                        // values are joined. A field that is absent contributes null, which
                        // concatenates as empty. Non-JSON bodies fall through to the generic
                        // format below.
                        message = JsonConvert.DeserializeAnonymousType(_resultText, new { Message = "" }).Message
                            + JsonConvert.DeserializeAnonymousType(_resultText, new { ErrorMessage = "" }).ErrorMessage
                            + JsonConvert.DeserializeAnonymousType(_resultText, new { ExceptionMessage = "" }).ExceptionMessage;
                    }
                    catch
                    {
                        message = String.Format("{0} ({1}): {2}", response.ReasonPhrase, response.StatusCode, _resultText);
                    }
                    // Every status not listed above, including redirects (auto-redirect is off),
                    // is raised as UnauthorizedAccessException regardless of its real cause.
                    throw new UnauthorizedAccessException(message);
            }
        }

        private T ExceptionResult<T>(Exception exc) where T : new()
        {
            var retorno = new T();
            try
            {
                // Result, Message and IsException are set by property name through reflection. A T
                // that lacks these properties, such as int, bool or DateTime?, keeps its default
                // value and the failure is ignored.
                SetStatusOfResult(retorno, false, exc?.GetCompleteExceptionMessage());
                retorno.SetPropertyValue("IsException", true);
            }
            catch
            {
                // Não incluir Messagebox aqui pois a unicoservice é globalmente compartilhada
            }
            return retorno;
        }

        private HttpResponseMessage Request(HttpMethod method, string url, object content)
        {
            // Only POST sends a body. It is serialized with AsJson as UTF-8 JSON, and a null
            // content on POST will fail in AsJson. The relative url is appended directly to the
            // Url getter, so Url must end where the relative path begins.
            Task<HttpResponseMessage> responseTask = method == HttpMethod.Post
                 ? _Http.PostAsync(Url + url, new StringContent(content.AsJson(), Encoding.UTF8, "application/json"))
                 : _Http.GetAsync(Url + url);

            // Reading .Result blocks the calling thread until the reply or the HttpClient timeout
            // arrives. A timeout surfaces as an AggregateException that is caught by the retry
            // loop.
            HttpResponseMessage response = responseTask?.Result;

            if (response == null)
                throw new HttpRequestException("Não foi possível obter uma resposta do servidor", new System.Threading.Tasks.TaskCanceledException());

            return response;
        }

        private void ExtractTextFromResponse(HttpResponseMessage response)
        {
            try
            {
                // ReadAsStringAsync picks the charset from the response headers. If that throws,
                // for example because of an unknown charset, the raw bytes are decoded as UTF-8
                // instead. If both fail, _resultText stays as it was after ResetResultText, which
                // is empty.
                _resultText = response.Content.ReadAsStringAsync().Result ?? String.Empty;
            }
            catch
            {
                try
                {
                    _resultText = Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result) ?? "";
                }
                catch
                {
                }
            }
        }

        private bool NotAuthorizedAndCanRetry()
        {
            var NotAuthorizedPhrase = "Authorization has been denied for this request.";

            // The phrase is matched as exact text, including its final period. A server that words
            // the message differently will not trigger a token refresh.
            if (_resultText.Contains(NotAuthorizedPhrase))
            {
                // Se na última requisição já aconteceu este erro, não vai resolver renovar o token
                if (_lastResultText?.Contains(NotAuthorizedPhrase) == true)
                    return false;

                // Não devemos usar a mesma requisição para obter o token sem obter uma resposta válida do servidor
                return ( --_attempt <= _maxRetries);
            }

            return false;
        }
        #endregion

        #region Token_

        /// <summary>
        /// Tenta se comunicar com a API 3x para validar acesso a API, caso não retornar erro cancela a validação
        /// </summary>
        private void CheckCredentials()
        {
            // Authorized is reset on every call. It turns false only through
            // GetTokenAndRefreshHeaders or the refresh path, so a token manager that reports
            // denial on each pass gets three tries.
            Authorized = true;

            // With an empty UserName or Password, GetTokenAndRefreshHeaders returns at once each
            // time. All three passes fail, and the UnauthorizedAccessException below is raised.
            for (int i = 0; i < 3; i++)
            {
                GetTokenAndRefreshHeaders();

                if (Authorized) break;
            }

            if (!Authorized)
            {
                throw new UnauthorizedAccessException("Acesso negado. Verifique as credenciais.");
            }
        }

        public void SetToken(TokenResult token)
        {
            // A new token manager is created along with the token, so any state held by the old
            // manager is dropped when an external token is injected.
            tokenMananger = new TokenMananger(this);
            _token = token;
        }

        public TokenResult GetTokenResult()
        {
            return this._token;
        }

        /// <summary>
        /// Gerencia o token e troca para um novo caso o atual esteja próximo de expirar, também atualiza os Headers caso modificado
        /// </summary>
        /// <param name="force">Obriga a renovar o token mesmo ainda valido</param>
        /// <returns></returns>
        public TokenResult GetTokenAndRefreshHeaders(bool force = false)
        {
            if (String.IsNullOrWhiteSpace(UserName) || String.IsNullOrWhiteSpace(Password))
            {
                Authorized = false;
                return null;
            }

            // The token is renewed when it is missing or empty, when it was issued for a different
            // Url, or when it expires within 5 minutes. For example, a token expiring at 10:04 is
            // renewed by a call made at 10:00. ExpiresDateTime is compared with local
            // DateTime.Now.
            if (force || _token == null || String.IsNullOrWhiteSpace(_token?.access_token) || (_token?.Url != Url) || _token.ExpiresDateTime <= DateTime.Now.AddMinutes(5))
            {
                // The manager is recreated before every renewal, so it always reads the current
                // UserName, Password and Url of this client.
                tokenMananger = new TokenMananger(this);
                _token = tokenMananger.Refresh(_token);
            }

            // All default headers are cleared and added again on every request, including Accept.
            // The Accept value set in the constructor does not survive the first call.
            _Http.DefaultRequestHeaders.Clear();
            _Http.DefaultRequestHeaders.Add("ClientId", ClientId);
            _Http.DefaultRequestHeaders.Add("StoreCode", StoreCode);
            _Http.DefaultRequestHeaders.Add("TerminalCode", TerminalCode);
            _Http.DefaultRequestHeaders.Add("SourcePos", SourcePos);
            _Http.DefaultRequestHeaders.Add("ClientRevision", ClientRevision);
            // A null LocalConnectionString is sent as an empty header value, because adding a null
            // header value would throw.
            _Http.DefaultRequestHeaders.Add("LocalConnectionString", LocalConnectionString ?? "");
            _Http.DefaultRequestHeaders.Add("Validation", Program.Validation.ToString());
            // If the refresh returned a token without access_token, the header is sent as "Bearer
            // " followed by nothing, and the server decides how to handle it.
            _Http.DefaultRequestHeaders.Add("Authorization", "Bearer " + _token.access_token);
            return _token;
        }
        #endregion

        #region Utils
        private void SetStatusOfResult<T>(T result, bool status, string message) where T : new()
        {
            // The values are set by property name through reflection, so they only take effect on
            // result types that expose settable Result and Message properties.
            result.SetPropertyValue("Result", status);
            result.SetPropertyValue("Message", message);
        }
        #endregion
    }
}
