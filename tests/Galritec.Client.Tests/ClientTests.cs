/*
 * Checks the program's local web API over HTTP for store flags, parameters, client identity and
 * client status. Each test starts what it needs through TestHost, then stops the cloud or sets the
 * program offline between calls, so the order of calls decides whether a reply comes from the
 * cloud, from what the program kept, or is refused. Get and Post block on the request and the
 * body, then deserialize the body as T. AccessKey builds the galritecKey that
 * GetClientInformationSynthesis checks.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using Galritec.Client.Model.WebApi;
using Galritec.Model;
using Newtonsoft.Json;
using Xunit;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// Store flags and parameters; client identity and status (jobs 29 and 30).
    /// </summary>
    public class ClientTests
    {
        public static T Get<T>(HttpClient api, string url)
        {
            // Both waits use .Result and the status code is never read, so an error reply is
            // deserialized like any other and only the asserts on its fields catch it.
            return JsonConvert.DeserializeObject<T>(api.GetAsync(url).Result.Content.ReadAsStringAsync().Result);
        }

        public static T Post<T>(HttpClient api, string url, object body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return JsonConvert.DeserializeObject<T>(api.PostAsync(url, content).Result.Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// The key as the POS derives it (year, month, day and hour), away from the turn of the hour it carries.
        /// </summary>
        private static string AccessKey(string storeCode, string terminalCode)
        {
            // The key carries the hour with the minutes fixed at 00. A key built in the last two
            // seconds of an hour could reach the server after the hour turns and stop matching, so
            // the method first waits 3 s into the next hour: at 14:59:58 the key is built after
            // 15:00:01 and ends in 1500.
            if (DateTimeBrazil.Now.Minute == 59 && DateTimeBrazil.Now.Second >= 58) Thread.Sleep(3000);
            var key = storeCode + terminalCode + "#ACCESS_KEY_SALT_PLACEHOLDER" + DateTimeBrazil.Now.ToString("yyyyMMddHH00");
            // Base64 output can hold '+', '/' and '=', which is why callers pass the key through
            // Uri.EscapeDataString before it goes into a query string.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(key));
        }

        [Fact]
        public void StoreFlagsComeFromTheCloudAndFromTheCacheWithTheCloudStopped()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();

            using (var api = TestHost.Api())
            {
                // The first read runs while the cloud answers, and stopping the cloud afterwards
                // makes the second read depend on what the program kept from the first.
                var online = Get<GetStoreFlagsResult>(api, "api/Statistics/GetStoreFlags?storeCode=0001");
                TestHost.StopCloud();
                var cached = Get<GetStoreFlagsResult>(api, "api/Statistics/GetStoreFlags?storeCode=0001");

                Assert.True(online.Result);
                Assert.Equal(1, online.StoreId);
                Assert.True(online.InStorePickup && online.Loyalty && !online.Credit);
                Assert.True(online.ClientUpdated);
                Assert.Equal(1, cached.StoreId);
                Assert.True(cached.InStorePickup && cached.Loyalty && !cached.Credit);
                Assert.Equal(3, cached.CurrentUserProgramsVersion);
                // Offline, the reply served from the cache is wrapped as an error result.
                Assert.False(cached.Result);
                Assert.True(Program.Offline);
            }
        }

        [Fact]
        public void StoreFlagsAreRefusedOfflineWithoutAskingTheCloud()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();

            using (var api = TestHost.Api())
            {
                // Offline is set while the cloud is still running, so this refusal cannot come
                // from an unreachable cloud. StoreId 0 is the int default of a result that was
                // never filled.
                Program.SetClientOffline();
                var offline = Get<GetStoreFlagsResult>(api, "api/Statistics/GetStoreFlags?storeCode=0001");

                Assert.False(offline.Result);
                Assert.Equal(0, offline.StoreId);
                Assert.True(Program.Offline);
            }
        }

        [Fact]
        public void EcommerceStoreFlagsWithoutAReplyComeBackAsAnErrorResult()
        {
            TestHost.StopCloud();
            TestHost.StartProgram();

            using (var api = TestHost.Api())
            {
                // The reply is read by hand, not through Get, so the status code can be checked:
                // with no cloud reply the route must still return HTTP success and report the
                // failure in Result.
                var response = api.GetAsync("api/Ecommerce/GetStoreFlags?storeCode=0001").Result;
                var flags = JsonConvert.DeserializeObject<GetStoreFlagsResult>(response.Content.ReadAsStringAsync().Result);

                Assert.True(response.IsSuccessStatusCode, response.ToString());
                Assert.False(flags.Result);
            }
        }

        [Fact]
        public void ParametersComeFromTheCloudAndAreRefusedOffline()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();

            using (var api = TestHost.Api())
            {
                // Names are joined by three underscores and the values come back joined the same
                // way, in the same order: VITRINE_TIPO_INTEGRACAO gives 1 and VITRINE_FRETE_GRATIS
                // gives SIM.
                var list = Get<GalritecApiResult>(api, "api/Statistics/GetParameterList?parameterList=VITRINE_TIPO_INTEGRACAO___VITRINE_FRETE_GRATIS");
                Assert.True(list.Result);
                Assert.Equal("1___SIM", list.Message);
                Assert.True(Get<bool>(api, "api/Client/GetBooleanParameter?parameter=VITRINE_FRETE_GRATIS"));
                Assert.False(Get<bool>(api, "api/Statistics/GetBooleanParameter?parameter=EXIGE_VENDEDOR"));

                Program.SetClientOffline();

                Assert.False(Get<GalritecApiResult>(api, "api/Statistics/GetParameterList?parameterList=VITRINE_FRETE_GRATIS").Result);
                // Offline, the Boolean route answers false, so an offline reply looks the same as
                // a flag that is off.
                Assert.False(Get<bool>(api, "api/Client/GetBooleanParameter?parameter=VITRINE_FRETE_GRATIS"));
            }
        }

        [Fact]
        public void SetProductValuesAppearInTheSynthesis()
        {
            TestHost.StartProgram();
            // Tenant 1 is written straight into the local database so the synthesis has a tenant
            // to report.
            using (var context = new GalritecDataModelContainer())
            {
                context.Tenant.Add(new Tenant { Id = 1, Name = "Loja Modelo", Active = true });
                context.SaveChanges();
            }

            using (var api = TestHost.Api())
            {
                api.PostAsync("api/Client/SetProduct", new StringContent(JsonConvert.SerializeObject(new SetProductRequest
                { ProductName = "PDV", Path = "/opt/pdv", Revision = 7, StoreCode = "0002", TerminalCode = "03" }), Encoding.UTF8, "application/json")).Wait();

                ClientInfo row = null;
                // row starts null, so the condition passes on the first check. The loop reads the
                // first ClientInfo row up to 50 times, 100 ms apart (about 5 s), until
                // SetProduct's store code shows up. If it never does, the asserts below run on the
                // last row read.
                for (var i = 0; i < 50 && row?.StoreCode != "0002"; i++)
                {
                    Thread.Sleep(100);
                    using (var context = new GalritecDataModelContainer()) row = context.ClientInfo.First();
                }
                // The terminal is queried and keyed as 3 although SetProduct stored 03. The
                // expected TerminalCode 03 shows the program accepts the unpadded code and replies
                // with the stored one.
                var synthesis = Get<ClientSynthesisResult>(api, "api/Client/GetClientInformationSynthesis?storeCode=0002&terminalCode=3&galritecKey=" + Uri.EscapeDataString(AccessKey("0002", "3")));

                Assert.Equal("/opt/pdv", row.Path);
                Assert.Equal("PDV", row.SourcePos);
                Assert.Equal(7, row.Revision);
                Assert.True(synthesis.Result);
                Assert.Equal("0002", synthesis.StoreCode);
                Assert.Equal("03", synthesis.TerminalCode);
                Assert.Equal(1, synthesis.TenantId);
                Assert.Equal(row.ClientId, synthesis.ClientId);
            }
        }

        /// <summary>
        /// The first case fails on the key and the second on an empty terminal code, even with a
        /// correct key. The last two send a correct key for a store and terminal pair other than
        /// the one stored, and expect no message.
        /// </summary>
        [Theory]
        [InlineData("0001", "01", false, "Chave de acesso não confere.")]
        [InlineData("0001", "", true, "Dados do Client não informados.")]
        [InlineData("0001", "02", true, null)]
        [InlineData("0009", "01", true, null)]
        public void SynthesisIsRefusedForAWrongKeyAMissingArgumentOrAnotherTerminal(string storeCode, string terminalCode, bool rightKey, string message)
        {
            TestHost.StartProgram();

            using (var api = TestHost.Api())
            {
                // The wrong key is the Base64 of the two codes alone, without the constant and the
                // hour that AccessKey adds.
                var key = rightKey ? AccessKey(storeCode, terminalCode) : Convert.ToBase64String(Encoding.UTF8.GetBytes(storeCode + terminalCode));
                var synthesis = Get<ClientSynthesisResult>(api, $"api/Client/GetClientInformationSynthesis?storeCode={storeCode}&terminalCode={terminalCode}&galritecKey={Uri.EscapeDataString(key)}");

                Assert.False(synthesis.Result);
                Assert.Null(synthesis.ClientId);
                if (message == null) Assert.Null(synthesis.Message);
                else Assert.StartsWith(message, synthesis.Message);
            }
        }

        [Fact]
        public void ClientStatusProbesTheCloudWhileOfflineAndEnvironmentInfoShowsTheToken()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();

            using (var api = TestHost.Api())
            {
                Program.SetClientOffline();
                // With the cloud up, the offline client's status call gives false. Once the cloud
                // is stopped, the same call gives true.
                var afterProbe = Get<bool>(api, "api/Client/GetClientStatus");
                // The environment is read while the cloud is still up. Its token must be valid,
                // belong to tenant 1 and expire after the current local time.
                var environment = Get<EnvironmentInfo>(api, "api/Integrador/GetEnvironmentInfo");
                TestHost.StopCloud();
                // Offline is set again after the stop so that the status call in the assert below
                // starts from the offline state.
                Program.SetClientOffline();

                Assert.False(afterProbe);
                Assert.True(Get<bool>(api, "api/Client/GetClientStatus"));
                Assert.True(environment.IsValid);
                Assert.Equal(1, environment.TenantId);
                Assert.Equal("loja0001@exemplo.test", environment.Username);
                Assert.True(environment.ExpirationDate > DateTime.Now);
            }
        }
    }
}
