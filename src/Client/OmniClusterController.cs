/*
 * Web API endpoints for OmniCluster operations. They cover cluster and inventory lookups, customer
 * addresses, simulation, submission, confirmation and cancellation, order queries and listings,
 * invoices and status changes. Each action first checks Program.Offline. When it is set, the
 * action returns GetErrorResult(null) built on a new, empty result object and makes no SyncClient
 * call; otherwise it returns whatever the matching Program.SyncClient method returns. No action
 * inspects or alters that returned result, so failures reach the caller as SyncClient reports
 * them.
 */
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client
{
    public class OmniClusterController : BaseApiController
    {
        // Métodos de consulta de informações

        [HttpGet]
        public GetOmniClusterResult GetOmniCluster(string storeCode)
        {
            // Checking Program.Offline first keeps SyncClient from being called at all while it is
            // set.
            if (Program.Offline)
            {
                var error = new GetOmniClusterResult();
                return error.GetErrorResult(null);
            }
            return Program.SyncClient.GetOmniCluster(storeCode);
        }

        [HttpGet]
        public GetOmniClusterInventoryResult GetOmniClusterInventory(string storeCode, string productCode, string inventoryStoreCode = "")
        {
            if (Program.Offline)
            {
                var error = new GetOmniClusterInventoryResult();
                return error.GetErrorResult(null);
            }
            // inventoryStoreCode defaults to an empty string, not null, when omitted and is
            // forwarded with the store and product codes.
            return Program.SyncClient.GetOmniClusterInventory(storeCode, productCode, inventoryStoreCode);
        }

        // Métodos de endereço

        [HttpGet]
        public GetEcommerceAddressResult GetOmniClusterAddresses(string storeCode, string customerDocument)
        {
            if (Program.Offline)
            {
                var error = new GetEcommerceAddressResult();
                return error.GetErrorResult(null);
            }
            // Addresses reuse the e-commerce address result and request types, so these actions
            // and the EcommerceController address actions hand callers the same shapes.
            return Program.SyncClient.GetOmniClusterAddresses(storeCode, customerDocument);
        }

        [HttpPost]
        public AddEcommerceAddressResult AddOmniClusterAddress(AddEcommerceAddressRequest request)
        {
            if (Program.Offline)
            {
                var error = new AddEcommerceAddressResult();
                return error.GetErrorResult(null);
            }
            // Add and Modify take the same AddEcommerceAddressRequest type and differ only in the
            // SyncClient method they call.
            return Program.SyncClient.AddOmniClusterAddress(request);
        }

        [HttpPost]
        public AddEcommerceAddressResult ModifyOmniClusterAddress(AddEcommerceAddressRequest request)
        {
            if (Program.Offline)
            {
                var error = new AddEcommerceAddressResult();
                return error.GetErrorResult(null);
            }
            return Program.SyncClient.ModifyOmniClusterAddress(request);
        }

        // Métodos de Simulação, Submissão e Confirmação de Cluster
        [HttpPost]
        public SimulateOmniClusterResult SimulateOmniCluster(SimulateOmniClusterRequest request)
        {
            // Simulate, Submit, Confirm and Cancel keep the same offline guard and pass their
            // request bodies to SyncClient without checks or changes.
            if (Program.Offline)
            {
                var error = new SimulateOmniClusterResult();
                return error.GetErrorResult(null);
            }
            return Program.SyncClient.SimulateOmniCluster(request);
        }

        [HttpPost]
        public SubmitOmniClusterResult SubmitOmniCluster(SubmitOmniClusterRequest request)
        {
            if (Program.Offline)
            {
                var error = new SubmitOmniClusterResult();
                return error.GetErrorResult(null);
            }
            return Program.SyncClient.SubmitOmniCluster(request);
        }

        [HttpPost]
        public ConfirmOmniClusterResult ConfirmOmniCluster(ConfirmOmniClusterRequest request)
        {
            if (Program.Offline)
            {
                var error = new ConfirmOmniClusterResult();
                return error.GetErrorResult(null);
            }
            return Program.SyncClient.ConfirmOmniCluster(request);
        }

        [HttpPost]
        public ConfirmOmniClusterResult CancelOmniCluster(ConfirmOmniClusterRequest request)
        {
            if (Program.Offline)
            {
                var error = new ConfirmOmniClusterResult();
                return error.GetErrorResult(null);
            }
            // Cancel shares ConfirmOmniClusterRequest and ConfirmOmniClusterResult with Confirm,
            // so a single request shape serves both calls.
            return Program.SyncClient.CancelOmniCluster(request);
        }

        [HttpGet]
        public QueryOmniClusterResult QueryOmniCluster(string storeCode, string orderNumber)
        {
            if (Program.Offline)
            {
                var error = new QueryOmniClusterResult();
                return error.GetErrorResult(null);
            }
            return Program.SyncClient.QueryOmniCluster(storeCode, orderNumber);
        }

        [HttpGet]
        public EnumOmniClusterResult EnumOmniCluster(string storeCode, byte statusStart, byte statusEnd)
        {
            if (Program.Offline)
            {
                var error = new EnumOmniClusterResult();
                return error.GetErrorResult(null);
            }
            // Both status bounds are forwarded as received; this action does not compare them or
            // limit their range beyond the byte type.
            return Program.SyncClient.EnumOmniCluster(storeCode, statusStart, statusEnd);
        }

        [HttpGet]
        public EnumOmniClusterResult EnumStoreOmniClusterRequest(string inventoryStoreCode)
        {
            if (Program.Offline)
            {
                var error = new EnumOmniClusterResult();
                return error.GetErrorResult(null);
            }
            // Lists by inventoryStoreCode alone, without the caller's own store code.
            return Program.SyncClient.EnumStoreOmniClusterRequest(inventoryStoreCode);
        }

        // Invoice
        [HttpPost]
        public GalritecApiResult SetOmniClusterInvoice(SetOmniClusterInvoiceRequest request)
        {
            // The offline error here is built from EnumOmniClusterResult and returned as
            // GalritecApiResult, the declared base return type.
            if (Program.Offline)
            {
                var error = new EnumOmniClusterResult();
                return error.GetErrorResult(null);
            }
            return Program.SyncClient.SetOmniClusterInvoice(request);
        }

        [HttpGet]
        public GalritecApiResult GetOmniClusterInvoice(string storeCode, string orderNumber, OmniClusterInvoiceTypeEnum invoiceType)
        {
            if (Program.Offline)
            {
                var error = new EnumOmniClusterResult();
                return error.GetErrorResult(null);
            }
            // invoiceType is bound to OmniClusterInvoiceTypeEnum from the query string and passed
            // on unchanged.
            return Program.SyncClient.GetOmniClusterInvoice(storeCode, orderNumber, invoiceType);
        }

        // Status
        [HttpGet]
        public GalritecApiResult SetOmniClusterStatus(string storeCode, string orderNumber, byte status)
        {
            if (Program.Offline)
            {
                // As in the invoice actions, the offline error object is an EnumOmniClusterResult
                // returned through the base return type.
                var error = new EnumOmniClusterResult();
                return error.GetErrorResult(null);
            }
            // The status byte is passed through as received; this action holds no list of allowed
            // values.
            return Program.SyncClient.SetOmniClusterStatus(storeCode, orderNumber, status);
        }
    }
}
