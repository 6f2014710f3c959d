/*
 * Works out, from the local database alone, which campaigns a basket activates. QueryCampaign
 * walks the campaigns valid at the sale time in priority order and skips each one that fails a
 * rule. InGrouping, Matches and PaymentValue answer the grouping, cart-item and payment checks it
 * asks for. Campaigns that pass become CampanhaAtivada entries split into activated, conflicting
 * and gift lists, with discount and points taken from the basket values. All reads go through the
 * one data-model context opened per call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galritec.Client;
using Galritec.Model;

namespace Galritec.WebApi
{
    public partial class FidelidadeController
    {
        /// <summary>
        /// Consulta offline de campanhas: avalia as campanhas vigentes baixadas do servidor (regras de loja, horário, cliente,
        /// carrinho, pagamento, promocode, mínimos, lista negra e limites de ativação) para a cesta e devolve as ativadas,
        /// em conflito e de brinde. VerificaAtivacoes conta as ativações já registradas contra os limites da campanha.
        /// </summary>
        private ConsultaCampanhaResult QueryCampaign(ConsultaCampanha operation)
        {
            // The result starts successful with every list empty, so a basket that activates
            // nothing still returns Result = true; Nsu echoes the associated transaction or an
            // empty text.
            var result = new ConsultaCampanhaResult { Result = true, Message = "", Nsu = operation.TransacaoAssociada ?? "", CampanhasAtivadas = new List<CampanhaAtivada>(), CampanhasConflito = new List<CampanhaAtivada>(), CamposCadastro = new List<CampanhaCampoCadastro>(), CampanhasBrindeAdicionar = new List<CampanhaAtivada>() };

            using (var dataModel = new GalritecDataModelContainer())
            {
                Program.EnsureConnection(dataModel);

                // The trimmed document is the one compared against blacklists, loyalty, customer
                // rules and activations; a missing document becomes an empty text.
                var documento = (operation.DocumentoFidelidade ?? "").Trim();
                // A DataHora left at DateTime.MinValue means no time was sent, so the current
                // Brazil time drives the validity, weekday and hour checks.
                var date = operation.DataHora == DateTime.MinValue ? DateTimeBrazil.Now : operation.DataHora;
                var pagamentos = operation.Pagamentos ?? new List<ConsultaCampanhaPagamento>();
                var codes = (operation.Itens ?? new List<ConsultaCampanhaItem>()).Select(it => it.CodigoProduto).ToList();
                // Products for the basket codes are loaded once for Matches; a code with no
                // product gives null there, which fails any id or category condition.
                var products = dataModel.Product.Where(it => codes.Contains(it.Code)).ToList();
                var exclusive = false;

                // A missing StartDate or EndDate leaves that side open. PriorityOrder then Id
                // decides the winner among exclusive campaigns, since the first activated one
                // stays and later ones go to conflict.
                foreach (var campaign in dataModel.Campaign.Where(it => (it.StartDate ?? date) <= date && (it.EndDate ?? date) >= date).OrderBy(it => it.PriorityOrder).ThenBy(it => it.Id).ToList())
                {
                    // Itens da lista negra de produtos ficam fora da campanha; um cliente da lista negra não ativa.
                    var blackList = campaign.CampaignBlackList ?? new List<CampaignBlackList>();
                    if (blackList.Any(it => it.BlackListType == BlackListTypeEnum.Customer && it.Document == documento))
                        continue;
                    // Blacklisted products, by code or by grouping, leave only this campaign's
                    // item list; the next campaign starts again from all items.
                    var itens = (operation.Itens ?? new List<ConsultaCampanhaItem>()).Where(item => !blackList.Any(it => it.BlackListType == BlackListTypeEnum.Product && (it.ProductCode == item.CodigoProduto || InGrouping(dataModel, it.GroupingId, item.CodigoProduto)))).ToList();

                    // A campaign with any promo code rule is never activated by this query.
                    if (campaign.CampaignRulePromoCode.Any())
                        continue;

                    // With no store rules every store passes; with some, the store code must match
                    // one rule directly or be in its grouping.
                    if (campaign.CampaignRuleStore.Any() && !campaign.CampaignRuleStore.Any(it => it.StoreCode == operation.CodigoLoja || InGrouping(dataModel, it.GroupingId, operation.CodigoLoja)))
                        continue;

                    // WeekDay segue DayOfWeek (0 = domingo); StartTime e EndTime são HHmm.
                    var time = date.Hour * 100 + date.Minute;
                    // Example: 14:05 on a Tuesday gives time 1405 and weekday 2, so a weekday-2
                    // rule from 1400 to 1800 passes; both bounds are inclusive.
                    if (campaign.CampaignRuleTime.Any() && !campaign.CampaignRuleTime.Any(it => it.WeekDay == (byte)date.DayOfWeek && it.StartTime <= time && it.EndTime >= time))
                        continue;

                    // LoyalCustomerOnly needs a CustomerLoyalty row marked Loyal for the document,
                    // while ValidCustomerOnly only needs a non-empty document.
                    if (((campaign.LoyalCustomerOnly ?? false) && !dataModel.CustomerLoyalty.Any(it => it.CustomerDocument == documento && it.Loyal))
                        || ((campaign.ValidCustomerOnly ?? false) && documento == ""))
                        continue;

                    // Offline só se conhece o documento do cliente: as demais informações não atendem a regra.
                    var customerRules = campaign.CampaignRuleCustomer.Select(it => it.GroupingId.HasValue ? InGrouping(dataModel, it.GroupingId, documento) : it.InformationType == CustomerInformationTypeEnum.CPF && (it.InformationValue == documento) != (it.ComparisonRuleOperator == ComparisonRuleOperatorEnum.Diferente)).ToList();
                    // For a CPF rule the != flips the equality under Diferente, so a matching
                    // document is true for an equals rule and false for Diferente. OU then needs
                    // one true rule, any other operator all of them.
                    if (customerRules.Any() && !(campaign.CustomerRuleOperator == RuleOperatorEnum.OU ? customerRules.Any(it => it) : customerRules.All(it => it)))
                        continue;

                    // Regras de carrinho: itens de regras Exclude saem da base; cada regra pede a sua quantidade de itens.
                    var ruleItens = itens.Where(item => !campaign.CampaignRuleShoppingCart.Any(rule => rule.Exclude && Matches(dataModel, rule, item, products))).ToList();
                    var cartRules = campaign.CampaignRuleShoppingCart.Where(rule => !rule.Exclude).ToList();
                    if (cartRules.Any())
                    {
                        // A rule is met when the quantities of its matching items add up to its
                        // Quantity; for example, a rule of 3 with matching items of 2 and 1 is
                        // met.
                        var met = cartRules.Where(rule => ruleItens.Where(item => Matches(dataModel, rule, item, products)).Sum(item => item.Qtde) >= rule.Quantity).ToList();
                        // OU needs one met rule, and any other operator needs every non-Exclude
                        // cart rule met.
                        if (campaign.ShoppingCartRuleOperator == RuleOperatorEnum.OU ? !met.Any() : met.Count < cartRules.Count)
                            continue;
                        // From here the rule base holds only items matching a met rule, so ruleQty
                        // and ruleValue count just those.
                        ruleItens = ruleItens.Where(item => met.Any(rule => Matches(dataModel, rule, item, products))).ToList();
                    }

                    // Regras de pagamento: Exclude recusa a forma de pagamento; as demais pedem valor e percentual mínimos.
                    var paymentRules = campaign.CampaignRulePayment.Select(rule => new { rule.Exclude, Met = PaymentValue(pagamentos, rule) is decimal value && value > 0m && value >= rule.MinimumValue && value >= operation.ValorLiquido * rule.MinimumPercent / 100m }).ToList();
                    // A met Exclude rule rules the campaign out. Met example: a net value of
                    // 200.00 with MinimumPercent 50 needs at least 100.00 paid with that type, and
                    // more than zero.
                    if (paymentRules.Any(it => it.Exclude && it.Met))
                        continue;
                    var required = paymentRules.Where(it => !it.Exclude).ToList();
                    // This is the same OU-or-all logic as the customer and cart rules, applied to
                    // the non-Exclude payment rules only.
                    if (required.Any() && !(campaign.PaymentRuleOperator == RuleOperatorEnum.OU ? required.Any(it => it.Met) : required.All(it => it.Met)))
                        continue;

                    var ruleQty = ruleItens.Sum(it => it.Qtde);
                    var ruleValue = ruleItens.Sum(it => it.ValorLiquido);
                    // The Use*Rule flags choose the filtered rule items over the whole basket.
                    // Otherwise quantity counts the non-blacklisted items and value uses the
                    // operation's net value.
                    if (((campaign.MinimumQtyUseRule ?? false) ? ruleQty : itens.Sum(it => it.Qtde)) < campaign.MinimumQty
                        || ((campaign.MinimumValueUseRule ?? false) ? ruleValue : operation.ValorLiquido) < campaign.MinimumValue)
                        continue;

                    // Limits are checked only when the caller asks. Cancelled activations don't
                    // count, and a limit of zero or less means none; for example, a total of 10
                    // with 10 live activations skips the campaign.
                    if (operation.VerificaAtivacoes
                        && ((campaign.TotalActivationQty > 0 && campaign.CampaignActivation.Count(it => !it.Cancel) >= campaign.TotalActivationQty)
                            || (campaign.CustomerActivationQty > 0 && campaign.CampaignActivation.Count(it => !it.Cancel && it.CustomerDocument == documento) >= campaign.CustomerActivationQty)))
                        continue;

                    // With BenefitOnShoppingCartOnly, benefits are based on the rule items' value
                    // instead of the whole net value.
                    var baseValue = (campaign.BenefitOnShoppingCartOnly ?? false) ? ruleValue : operation.ValorLiquido;
                    // Only the first discount that is open to all or tied to this document, and
                    // not yet used, applies.
                    var discount = campaign.CampaignBenefitDiscount.FirstOrDefault(it => (string.IsNullOrEmpty(it.CustomerDocument) || it.CustomerDocument == documento) && string.IsNullOrEmpty(it.UsedTransactionNumber));
                    var destinationDiscount = campaign.DestinationCampaign?.CampaignBenefitDiscount.FirstOrDefault(it => string.IsNullOrEmpty(it.CustomerDocument));
                    // A fixed DiscountValue wins over the percentage; otherwise 20% of a 150.00
                    // base gives 30.00, rounded to 2 places. Each loyalty benefit adds
                    // AdditionalPoints plus AdditionalMultiplier times the base.
                    var ativada = new CampanhaAtivada
                    {
                        CodigoCampanha = campaign.Id,
                        NomeCampanha = campaign.Name,
                        Recibo = campaign.ReceiptText,
                        PercentualDesconto = discount?.DiscountPercent ?? 0m,
                        ValorDesconto = discount == null ? 0m : discount.DiscountValue > 0m ? discount.DiscountValue : Math.Round(((discount.DiscountOnProduct ? ruleValue : baseValue) * discount.DiscountPercent) / 100m, 2),
                        PontosFidelidadeAdicionar = campaign.CampaignBenefitLoyalty.Sum(it => it.AdditionalPoints + it.AdditionalMultiplier * baseValue),
                        NomeCampanhaDestino = campaign.DestinationCampaign?.Name,
                        PercentualDescontoDestino = destinationDiscount?.DiscountPercent ?? 0m,
                        ValorDescontoDestino = destinationDiscount?.DiscountValue ?? 0m
                    };

                    // Uma campanha exclusiva não se soma a outras: a de maior prioridade fica, as demais vão para conflito.
                    if (result.CampanhasAtivadas.Any() && (campaign.Exclusive || exclusive))
                        result.CampanhasConflito.Add(ativada);
                    else if (campaign.CampaignBenefitProduct.Any(it => it.PromotionalItem ?? false))
                        result.CampanhasBrindeAdicionar.Add(ativada);
                    else
                    {
                        // Only campaigns added here set the exclusive flag, so an exclusive
                        // campaign that lands in gifts or conflict blocks nothing after it.
                        result.CampanhasAtivadas.Add(ativada);
                        exclusive = exclusive || campaign.Exclusive;
                    }
                }
            }

            return result;
        }

        private static bool InGrouping(GalritecDataModelContainer dataModel, int? groupingId, string code)
        {
            // A null grouping id never matches. Each call runs its own query, and the loops above
            // call this per item and rule.
            return groupingId.HasValue && dataModel.CampaignGroupingItem.Any(it => it.CampaignGroupingId == groupingId && it.ItemCode == code);
        }

        /// <summary>
        /// Um item atende a regra de carrinho quando atende todos os campos preenchidos da regra.
        /// </summary>
        private static bool Matches(GalritecDataModelContainer dataModel, CampaignRuleShoppingCart rule, ConsultaCampanhaItem item, List<Product> products)
        {
            // Empty rule fields act as wildcards, and NCM codes are compared without dots, so
            // 1234.56.78 equals 12345678.
            var product = products.FirstOrDefault(it => it.Code == item.CodigoProduto);
            return (string.IsNullOrEmpty(rule.ProductCode) || rule.ProductCode == item.CodigoProduto)
                && (string.IsNullOrEmpty(rule.NcmCode) || rule.NcmCode.Replace(".", "") == (item.Ncm ?? "").Replace(".", ""))
                && (!rule.GroupingId.HasValue || InGrouping(dataModel, rule.GroupingId, item.CodigoProduto))
                && (!rule.ProductId.HasValue || product?.Id == rule.ProductId)
                && (!rule.Category1Id.HasValue || product?.Category1Id == rule.Category1Id)
                && (!rule.Category2Id.HasValue || product?.Category2Id == rule.Category2Id)
                && (!rule.Category3Id.HasValue || product?.Category3Id == rule.Category3Id)
                && (!rule.Category4Id.HasValue || product?.Category4Id == rule.Category4Id)
                && (!rule.Category5Id.HasValue || product?.Category5Id == rule.Category5Id);
        }

        private static decimal PaymentValue(List<ConsultaCampanhaPagamento> pagamentos, CampaignRulePayment rule)
        {
            // An empty CardBin takes every payment of the rule's type; with no matching payment
            // the sum is 0.
            return pagamentos.Where(it => it.Tipo == (byte)rule.PaymentType && (string.IsNullOrEmpty(rule.CardBin) || (it.BinCartao ?? "").StartsWith(rule.CardBin))).Sum(it => it.Valor);
        }
    }
}
