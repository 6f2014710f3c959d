/*
 * Base controller that, on each request, copies a fixed set of request headers into string and
 * flag properties before Web API's own initialization runs. It also provides three helpers. One
 * looks up a store by trimmed code, one picks the loyalty program active now for a tenant and
 * target, and one builds a zeroed balance record. A GET action forwards boolean parameter lookups
 * to Program.ServiceClient unless offline.
 */
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Web.Http;
using Galritec.Model;

namespace Galritec.Client
{
    public class BaseApiController : ApiController
    {
        /// <summary>
        /// Filled by Initialize for each request with the first value of the same-named header, or
        /// an empty string when that header is absent.
        /// </summary>
        public string StoreCode { get; set; }
        public string TerminalCode { get; set; }
        public string SourcePos { get; set; }
        public string SourcePosPath { get; set; }
        public string ClientRevision { get; set; }
        public string DataSource { get; set; }
        /// <summary>
        /// True only when the header's first value is exactly "1"; a value such as "True" leaves it
        /// false.
        /// </summary>
        public bool IntegratedSecurity { get; set; }
        public string UserId { get; set; }
        public string Password { get; set; }
        public string InitialCatalog { get; set; }

        protected override void Initialize(System.Web.Http.Controllers.HttpControllerContext controllerContext)
        {
            // Resetting every property first means an absent header yields an empty string or
            // false instead of null.
            StoreCode = "";
            TerminalCode = "";
            SourcePos = "";
            SourcePosPath = "";
            ClientRevision = "";
            DataSource = "";
            IntegratedSecurity = false;
            UserId = "";
            Password = "";
            InitialCatalog = "";

            // Header names are matched by ordinary string equality, so only the exact spelling,
            // including letter case, is found; repeated values keep only the first.
            if (controllerContext != null
                && controllerContext.Request != null
                && controllerContext.Request.Headers != null)
            {
                if (controllerContext.Request.Headers.Where(it => it.Key == "StoreCode").ToList().Count() > 0)
                    StoreCode = controllerContext.Request.Headers.Where(it => it.Key == "StoreCode").FirstOrDefault().Value.FirstOrDefault();

                if (controllerContext.Request.Headers.Where(it => it.Key == "TerminalCode").ToList().Count() > 0)
                    TerminalCode = controllerContext.Request.Headers.Where(it => it.Key == "TerminalCode").FirstOrDefault().Value.FirstOrDefault();

                if (controllerContext.Request.Headers.Where(it => it.Key == "SourcePos").ToList().Count() > 0)
                    SourcePos = controllerContext.Request.Headers.Where(it => it.Key == "SourcePos").FirstOrDefault().Value.FirstOrDefault();

                if (controllerContext.Request.Headers.Where(it => it.Key == "SourcePosPath").ToList().Count() > 0)
                    SourcePosPath = controllerContext.Request.Headers.Where(it => it.Key == "SourcePosPath").FirstOrDefault().Value.FirstOrDefault();

                if (controllerContext.Request.Headers.Where(it => it.Key == "ClientRevision").ToList().Count() > 0)
                    ClientRevision = controllerContext.Request.Headers.Where(it => it.Key == "ClientRevision").FirstOrDefault().Value.FirstOrDefault();

                if (controllerContext.Request.Headers.Where(it => it.Key == "DataSource").ToList().Count() > 0)
                    DataSource = controllerContext.Request.Headers.Where(it => it.Key == "DataSource").FirstOrDefault().Value.FirstOrDefault();

                if (controllerContext.Request.Headers.Where(it => it.Key == "IntegratedSecurity").ToList().Count() > 0)
                    IntegratedSecurity = controllerContext.Request.Headers.Where(it => it.Key == "IntegratedSecurity").FirstOrDefault().Value.FirstOrDefault() == "1";

                if (controllerContext.Request.Headers.Where(it => it.Key == "UserId").ToList().Count() > 0)
                    UserId = controllerContext.Request.Headers.Where(it => it.Key == "UserId").FirstOrDefault().Value.FirstOrDefault();

                if (controllerContext.Request.Headers.Where(it => it.Key == "Password").ToList().Count() > 0)
                    Password = controllerContext.Request.Headers.Where(it => it.Key == "Password").FirstOrDefault().Value.FirstOrDefault();

                if (controllerContext.Request.Headers.Where(it => it.Key == "InitialCatalog").ToList().Count() > 0)
                    InitialCatalog = controllerContext.Request.Headers.Where(it => it.Key == "InitialCatalog").FirstOrDefault().Value.FirstOrDefault();
            }
            // The base call comes after header parsing, so the properties are filled before Web
            // API continues setting up the controller.
            base.Initialize(controllerContext);
        }


        /// <summary>
        /// Returns null for a null code or no match; otherwise the first Store equal to the trimmed
        /// code, so " 012 " finds a store saved as "012".
        /// </summary>
        protected Galritec.Model.Store GetStore(GalritecDataModelContainer context, string storeCode)
        {
            if (storeCode == null)
                return null;

            storeCode = storeCode.Trim();
            var store = context.Store.Where(it => it.StoreCode == storeCode).FirstOrDefault();

            if (store == null)
                return null;

            return store;
        }


        /// <summary>
        /// Returns the first program of the tenant and target whose window contains the current
        /// Brazil time; with no ordering, which of several matches wins is not fixed here.
        /// </summary>
        protected Galritec.Model.LoyaltyProgram GetCurrentProgram(GalritecDataModelContainer context, int tenantId, TargetEnum target, Store store)
        {
            var startDate = DateTimeBrazil.Now.AddDays(-1);
            var endDate = DateTimeBrazil.Now.AddDays(1);
            var currentDate = DateTimeBrazil.Now;

            // A null StartDate becomes yesterday and a null EndDate tomorrow, which always bracket
            // now, so a missing bound never excludes a program.
            var program = context.LoyaltyProgram.Where(it => it.TenantId == tenantId &&
                                                             it.Target == target &&
                                                             (it.StartDate ?? startDate) <= currentDate &&
                                                             (it.EndDate ?? endDate) >= currentDate).FirstOrDefault();

            return program;
        }


        /// <summary>
        /// Builds a new in-memory balance for the given ids with all four amounts at zero; nothing
        /// is read from or written to the database here.
        /// </summary>
        protected Galritec.Model.EntityBalance GetCurrentBalance(int tenantId, int loyaltyProgramId, int entityId)
        {
            var balance = new EntityBalance();
            balance.TenantId = tenantId;
            balance.LoyaltyProgramId = loyaltyProgramId;
            balance.EntityId = entityId;
            balance.CurrentBalance = 0;
            balance.ReservedBalance = 0;
            balance.CurrentValue = 0;
            balance.ReservedValue = 0;

            return balance;
        }


        [HttpGet]
        public bool GetBooleanParameter(string parameter)
        {
            // Offline, any parameter reads as false without contacting the service.
            if (Program.Offline)
                return false;

            return Program.ServiceClient.GetBooleanParameter(parameter);
        }
    }
}
