/*
 * Product lookup endpoints: search by code, id, barcode or text, related products, store and
 * ecommerce inventory, category names and an inventory grid per sku. Each action returns
 * ObjectExtension.GetErrorResult on a fresh result while Program.Offline is set. Otherwise it
 * passes its arguments, defaults included, to Program.ServiceClient unchanged.
 */
using System.Net.Http;
using System.Web.Http;

using Galritec.Model;

namespace Galritec.Client
{
	public class ProductController : BaseApiController
	{
		#region -- API --

		/// <summary>
		/// Every filter is optional. numberLines defaults to 20 here, against 1 in SearchProduct
		/// and 5 in GetProductRelation, and is passed on unchanged.
		/// </summary>
		[HttpGet]
		public ProductResult GetProduct(string code, int? productId, int? barcodeId, bool includeRelation = false, bool includeImage = false, string barcode = "", string description = "", int numberLines = 20)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new ProductResult(), null);

			return Program.ServiceClient.GetProduct(code, productId, barcodeId, includeRelation, includeImage, barcode, description, numberLines);
		}

		[HttpGet]
		public ProductResult SearchProduct(string product, int numberLines = 1)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new ProductResult(), null);

			return Program.ServiceClient.SearchProduct(product, numberLines);
		}

		[HttpGet]
		public ProductResult GetProductRelation(string product, int numberLines = 5)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new ProductResult(), null);

			return Program.ServiceClient.GetProductRelation(product, numberLines);
		}

		[HttpGet]
		public ProductStoreInventoryResult GetProductInventory()
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new ProductStoreInventoryResult(), null);

			return Program.ServiceClient.GetProductInventory();
		}

		/// <summary>
		/// Overload of the parameterless GetProductInventory. Web API picks this one when barcodeId
		/// and storeId are in the query string, and it returns a different result type.
		/// </summary>
		[HttpGet]
		public GetEcommerceInventoryResult GetProductInventory(int barcodeId, int storeId)
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GetEcommerceInventoryResult(), null);

			return Program.ServiceClient.GetProductInventory(barcodeId, storeId);
		}

		[HttpGet]
		public GetTenantCategoryNameResult GetTenantCategoryName()
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new GetTenantCategoryNameResult(), null);

			return Program.ServiceClient.GetTenantCategoryName();
		}

		[HttpGet]
		public ProductInventoryGridResult GetProductInventoryGrid(string codSku, int? productId = default(int?))
		{
			if (Program.Offline)
				return ObjectExtension.GetErrorResult(new ProductInventoryGridResult(), null);

			return Program.ServiceClient.GetProductInventoryGrid(codSku, productId);
		}

		#endregion
	}
}
