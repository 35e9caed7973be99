/*
 * Maps per-product status codes, read as strings through AccountHelper, to a CheckProductRegister
 * result. The single-name overload applies product-specific rules, while the list overload returns
 * Register as soon as any product qualifies. Both log exceptions through CrashesHelper and then
 * return LostData.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Core;

namespace GalraVo.Helpers
{
    public class CheckServiceHelper
    {
		public enum CheckProductRegister
		{
			Register,
			RegisterNotCompleted,
			UnRegister,
			LostData
        }
		
		public static async Task<CheckProductRegister> Check(string nameService)
		{
            try
            {
				string statue = "1";
				string statue2 = "5";
				
				string condition;
				// EzMortgage is judged by the value stored under the EzMargin key, where 1 or 5
				// counts as registered.
				if (nameService == "EzMortgage")
				{
					condition = await AccountHelper.Instance().GetValue("EzMargin");
					if (!string.IsNullOrEmpty(condition))
					{
						if (condition == statue || condition == statue2)
						{
							return CheckProductRegister.Register;
						}
					}
					return CheckProductRegister.UnRegister;
				}
				// EzFuture has its own outcomes: 4 is an unfinished registration, 5 is registered,
				// -1 is lost data, and anything else, including empty, is unregistered.
				if (nameService == "EzFuture")
				{
					string condition2 = await AccountHelper.Instance().GetValue(nameService);
					if (!string.IsNullOrEmpty(condition2))
					{
						if (condition2 == "4")
							return CheckProductRegister.RegisterNotCompleted;
						else if (condition2 == "5")
							return CheckProductRegister.Register;
						else if (condition2 == "-1")
							return CheckProductRegister.LostData;
					}
					return CheckProductRegister.UnRegister;
				}
				// EzMarginPro accepts 2 or 5; every other name falls through and accepts 1 or 5.
				if (nameService == "EzMarginPro")
				{
					statue = "2";
				}

				condition = await AccountHelper.Instance().GetValue(nameService);
				if (!string.IsNullOrEmpty(condition))
				{
					if (condition == statue || condition == statue2)
					{
						return CheckProductRegister.Register;
					}
				}
				return CheckProductRegister.UnRegister;
			}
			catch (Exception e)
            {
				CrashesHelper.TrackError(e);
			}
			return CheckProductRegister.LostData;
		}
        /// <summary>
        /// Queries products one at a time and stops at the first registered one; an empty list
        /// gives UnRegister. Unlike the single-name overload, EzFuture status 4 counts as
        /// registered here.
        /// </summary>
        public static async Task<CheckProductRegister> Check(List<string> products)
        {
			try
			{
				for (int i = 0; i < products.Count; i++)
				{
					var statue = "1";
					var statue2 = "5";
					var productService = products[i];
					if (productService == "EzMarginPro")
					{
						statue = "2";
					}
					if (productService == "EzFuture")
					{
						statue = "4";
					}
					
					var service = await AccountHelper.Instance().GetValue(productService);
					if (!string.IsNullOrEmpty(service))
					{
						if (service == statue || service == statue2)
						{
							return CheckProductRegister.Register;
						}
					}
				}
				return CheckProductRegister.UnRegister;
			}
			catch (Exception e)
            {
				CrashesHelper.TrackError(e);
			}
			return CheckProductRegister.LostData;
		}
    }
}
