using System;


	/// <summary>
	/// Key names sent in the pay JSON; they must match the spellings the native side reads, so keep
	/// their exact text.
	/// </summary>
	public class LorroFenSDKProtocolKeys
	{
		/// <summary>
        /// 产品ID。*
        /// </summary>
        public static String PRODUCT_ID = "productId";
        /// <summary>
        /// 产品价格，元为单位。*
        /// </summary>
        public static String PRICE  = "price";
        /// <summary>
        /// 购买产品的名称。*
        /// </summary>
        public static String PRODUCT_NAME = "product_name";
        /// <summary>
        /// 产品的描述。可选
        /// </summary>
        public static String PRODUCT_DESC = "prodectDesc";

}
