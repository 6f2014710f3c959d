/*
 * Collects the product-side payload of one request, with each record kind in its own list: five
 * category lists, products, variations, barcodes, inventory, stores, terminals, salesmen, daily,
 * monthly and salesman sale goals, and image-processing entries. Products name their categories
 * through Category1Code to Category5Code, while variations, barcodes and inventory rows carry a
 * ProductCode. One request can therefore hold a product together with the rows that name it.
 */
using System.Collections.Generic;

namespace Galritec.Client
{
    public class IntegradorProductRequest
    {
        /// <summary>
        /// Every list starts empty, so a caller fills only the kinds it sends and leaves the rest
        /// as empty lists rather than null. A setter can still replace any list, including with
        /// null.
        /// </summary>
        public IntegradorProductRequest()
        {
            Category1 = new List<CategoryRequest1>();
            Category2 = new List<CategoryRequest2>();
            Category3 = new List<CategoryRequest3>();
            Category4 = new List<CategoryRequest4>();
            Category5 = new List<CategoryRequest5>();
            Product = new List<ProductRequest>();
            ProductVariation = new List<ProductVariationRequest>();
            Barcode = new List<BarcodeRequest>();
            ProductInventory = new List<InventoryRequest>();
            Store = new List<StoreRequest>();
            StoreTerminal = new List<StoreTerminalRequest>();
            Salesman = new List<SalesmanRequest>();
            StoreSaleDailySaleGoal = new List<StoreSaleDailySaleGoalRequest>();
            StoreMonthlySaleGoal = new List<StoreMonthlySaleGoalRequest>();
            StoreSalesmanSaleGoal = new List<StoreSalesmanSaleGoalRequest>();
            ProcessImage = new List<ProcessImageRequest>();
        }
        public List<CategoryRequest1> Category1 { get; set; }

        public List<CategoryRequest2> Category2 { get; set; }

        public List<CategoryRequest3> Category3 { get; set; }

        public List<CategoryRequest4> Category4 { get; set; }

        public List<CategoryRequest5> Category5 { get; set; }

        public List<ProductRequest> Product { get; set; }

        public List<ProductVariationRequest> ProductVariation { get; set; }

        public List<BarcodeRequest> Barcode { get; set; }

        public List<InventoryRequest> ProductInventory { get; set; }

        public List<StoreRequest> Store { get; set; }

        public List<StoreTerminalRequest> StoreTerminal { get; set; }

        public List<SalesmanRequest> Salesman { get; set; }

        public List<StoreSaleDailySaleGoalRequest> StoreSaleDailySaleGoal { get; set; }

        public List<StoreMonthlySaleGoalRequest> StoreMonthlySaleGoal { get; set; }

        public List<StoreSalesmanSaleGoalRequest> StoreSalesmanSaleGoal { get; set; }

        public List<ProcessImageRequest> ProcessImage { get; set; }
    }
}
