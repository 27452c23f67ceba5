using System.Collections.Generic;

namespace Velnozo.SQL.Elements
{
	/// <summary>
	/// XML名称空间。
	/// </summary>
	public class XmlNamespace : WithItem
	{
		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="prefix">前缀</param>
		/// <param name="uri">uri</param>
		public XmlNamespace(string prefix, string uri)
			: this(true, prefix, uri)
		{ }

		/// <summary>
		/// 初始化。
		/// </summary>
		/// <param name="isVirtual">是存在的表。是否获取在数据库中。</param>
		/// <param name="prefix">前缀</param>
		/// <param name="uri">uri</param>
		public XmlNamespace(bool isVirtual, string prefix, string uri)
			: base(isVirtual)
		{
			// The single-argument-pair constructor passes true for isVirtual.
			Prefix = prefix;
			URI = uri;
		}

		/// <summary>
		/// 前缀。
		/// </summary>
		public string Prefix { get; set; }

		/// <summary>
		/// URI。
		/// </summary>
		public string URI { get; set; }

		/// <summary>
		/// 获取With项。
		/// </summary>
		/// <param name="withItems">with项的辅助集合。</param>
		protected internal override void GetWithItems(List<WithItem> withItems)
		{
		}

		/// <summary>
		/// 写。
		/// </summary>
		/// <param name="s">SQL生成器。</param>
		/// <returns>SQL生成器。</returns>
		protected override SqlBuilder Write(SqlBuilder s)
		{
			// The URI is wrapped in single quotes without escaping, so a URI that contains a quote
			// changes the emitted text.
			return s.Add("'{0}' AS {1}", URI, Prefix);
		}
	}
}
