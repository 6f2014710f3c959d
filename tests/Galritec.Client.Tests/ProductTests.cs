/*
 * Tests of the local product API against seeded cloud data. They find products by code, barcode,
 * description or free text, read related products and the tenant's category label, and read stock
 * per store, per size-and-colour grid and across stores. As in the other API test classes, the
 * constructor starts the cloud and program for every test, and Dispose sets the client online.
 */
using System.Linq;
using Galritec.Model;
using Xunit;
using static Galritec.Client.Tests.FidelidadeTests;

namespace Galritec.Client.Tests
{
    /// <summary>
    /// api/Product (jobs 16 and 17) through the local API and the cloud stand-in: seed products CAM001 and CAM002 (both
    /// Category2 1), CAL001 (barcode 4, 7891000000042: 1 in store 0001, 4 in 0003) and TEN001 (barcode ...059).
    /// </summary>
    public class ProductTests : System.IDisposable
    {
        public ProductTests()
        {
            TestHost.StartCloud();
            TestHost.StartProgram();
        }

        public void Dispose()
        {
            Program.SetClientOnline();
        }

        [Fact]
        public void ProductIsFoundByCodeBarcodeDescriptionOrText()
        {
            const string get = "api/Product/GetProduct?";
            // The code lookup ignores case: lower-case cal001 finds CAL001.
            var byCode = Send<ProductResult>(get + "code=cal001");
            // With an empty code the barcode is used instead; in the next call the description is
            // used, with numberLines capping the answer at one row.
            var byBarcode = Send<ProductResult>(get + "code=&barcode=7891000000059");
            var byDescription = Send<ProductResult>(get + "code=&description=camisa&numberLines=1");
            var search = Send<ProductResult>("api/Product/SearchProduct?product=camisa&numberLines=5");
            var related = Send<ProductResult>("api/Product/GetProductRelation?product=CAM001");
            var names = Send<GetTenantCategoryNameResult>("api/Product/GetTenantCategoryName");

            Assert.Equal("Calca jeans", byCode.Products.Single().Description);
            Assert.Equal("TEN001", byBarcode.Products.Single().Code);
            Assert.Equal("CAM001", byDescription.Products.Single().Code);
            Assert.Equal(new[] { "CAM001", "CAM002" }, search.Products.Select(p => p.Code));
            Assert.Equal("CAM002", related.Products.Single().Code);
            Assert.Equal("Grupo", names.Category2Name);
            // Both an unknown code and an empty code with no other criteria fail.
            Assert.False(Send<ProductResult>(get + "code=NAOEXISTE").Result);
            Assert.False(Send<ProductResult>(get + "code=").Result);
        }

        [Fact]
        public void StockComesPerStoreAndPerSizeAndColour()
        {
            // With no parameters, only the stock of the client's own store 0001 is returned.
            var store = Send<ProductStoreInventoryResult>("api/Product/GetProductInventory");
            var grid = Send<ProductInventoryGridResult>("api/Product/GetProductInventoryGrid?codSku=7891000000042");
            // Barcode id 4 in store id 3 returns only the 4 units of store 0003; the request takes
            // numeric ids, while the answer reports store codes.
            var network = Send<GetEcommerceInventoryResult>("api/Product/GetProductInventory?barcodeId=4&storeId=3");

            Assert.All(store.Inventories, i => Assert.Equal("0001", i.StoreCode));
            Assert.Equal(1, store.Inventories.Single(i => i.ProductBarcode == "7891000000042").Inventory);
            Assert.Equal(new[] { "0001", "0003" }, grid.Inventories.Select(i => i.StoreCode));
            Assert.Equal(new[] { 1m, 4m }, grid.Inventories.Select(i => i.Inventory));
            Assert.Equal("0003:CAL001", network.Items.Select(i => i.StoreCode + ":" + i.ProductCode).Single());
            Assert.Equal(4m, network.Items[0].Quantity);
            // An unknown barcode id fails.
            Assert.False(Send<GetEcommerceInventoryResult>("api/Product/GetProductInventory?barcodeId=99&storeId=0").Result);
            Assert.Equal("40", grid.Inventories[0].Variation1);
            // An unknown SKU code fails the grid lookup.
            Assert.False(Send<ProductInventoryGridResult>("api/Product/GetProductInventoryGrid?codSku=NAOEXISTE").Result);
        }
    }
}
