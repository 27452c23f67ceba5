using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using OblaVo.Bacchus.BusinessObjects.Security.Licencing;

namespace OblaVo.Bacchus.BusinessObjects.Security
{
	/// <summary>
	/// A licence as issued for a server: the licencee, the absolute expiry date and the feature and
	/// counted keys. It is read from an XML file that carries an enveloped XML signature over the
	/// whole document, made with the product's private key and checked with its public key:
	/// <code>
	/// &lt;LicencePack&gt;
	///   &lt;Name&gt;...&lt;/Name&gt;
	///   &lt;ExpiresAbsolute&gt;2030-12-31T00:00:00&lt;/ExpiresAbsolute&gt;
	///   &lt;BooleanKey Type="IncidentsModule" Allowed="true" /&gt;
	///   &lt;CountableKey Type="WorkGroupUsers" Quantity="25" /&gt;
	///   &lt;Signature xmlns="http://www.w3.org/2000/09/xmldsig#"&gt;...&lt;/Signature&gt;
	/// &lt;/LicencePack&gt;
	/// </code>
	/// Only Load makes a pack, and only from a file whose signature verifies.
	/// </summary>
	public sealed class LicencePack {
		/// <summary>
		/// The product's public licence key (RSA, XML form). It ships with the product and is not in
		/// this repository: while it is missing no licence file verifies, so Load refuses every file.
		/// </summary>
		private static readonly string ProductPublicKey = null;

		private readonly List<BooleanKey> mBooleanKeys = new List<BooleanKey>();
		private readonly List<CountableKey> mCountableKeys = new List<CountableKey>();

		private LicencePack() {}

		public string Name { get; private set; }

		/// <summary>
		/// The date the licence stops; it has expired once this is not after now.
		/// </summary>
		public DateTime ActivatedExpiresAbsolute { get; private set; }

		public bool IsExpired {
			get { return DateTime.Compare(this.ActivatedExpiresAbsolute, DateTime.Now) < 1; }
		}

		/// <summary>
		/// The feature keys while the licence runs; none once it has expired.
		/// </summary>
		public List<BooleanKey> ActiveBooleanKeys {
			get { return this.IsExpired ? new List<BooleanKey>() : new List<BooleanKey>(this.mBooleanKeys); }
		}

		/// <summary>
		/// The counted keys while the licence runs; none once it has expired.
		/// </summary>
		public List<CountableKey> ActiveCountableKeys {
			get { return this.IsExpired ? new List<CountableKey>() : new List<CountableKey>(this.mCountableKeys); }
		}

		/// <summary>
		/// Reads and verifies a licence file. Throws LicenceInvalidException when the file cannot be
		/// read, is not a licence, is unsigned, or its signature does not verify with the product's
		/// public key.
		/// </summary>
		public static LicencePack Load(string fileName) {
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			try {
				doc.Load(fileName);
				XmlNodeList signatures = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
				if (doc.DocumentElement.Name != "LicencePack" || signatures.Count != 1) {
					throw new LicenceInvalidException(LicenceStrings.SLicenceAllocationLoadFileInvalidError);
				}
				SignedXml signed = new SignedXml(doc);
				signed.LoadXml((XmlElement)signatures[0]);
				// The one reference must be the whole document, so no part of it can change unseen.
				if (signed.SignedInfo.References.Count != 1 || ((Reference)signed.SignedInfo.References[0]).Uri != "" || ProductPublicKey == null) {
					throw new LicenceInvalidException(LicenceStrings.SLicenceAllocationLoadFileInvalidError);
				}
				using (RSACryptoServiceProvider key = new RSACryptoServiceProvider()) {
					key.FromXmlString(ProductPublicKey);
					if (!signed.CheckSignature(key)) {
						throw new LicenceInvalidException(LicenceStrings.SLicenceAllocationLoadFileInvalidError);
					}
				}
				return Read(doc.DocumentElement);
			}
			catch (LicenceInvalidException) {
				throw;
			}
			catch (Exception e) {
				throw new LicenceInvalidException(LicenceStrings.SLicenceAllocationLoadFileInvalidError, e);
			}
		}

		private static LicencePack Read(XmlElement root) {
			LicencePack pack = new LicencePack();
			pack.Name = root["Name"].InnerText;
			pack.ActivatedExpiresAbsolute = XmlConvert.ToDateTime(root["ExpiresAbsolute"].InnerText, XmlDateTimeSerializationMode.Local);
			foreach (XmlElement node in root.GetElementsByTagName("BooleanKey")) {
				pack.mBooleanKeys.Add(new BooleanKey {
					Type = (BooleanKeyType)Enum.Parse(typeof(BooleanKeyType), node.GetAttribute("Type")),
					IsAllowed = XmlConvert.ToBoolean(node.GetAttribute("Allowed"))
				});
			}
			foreach (XmlElement node in root.GetElementsByTagName("CountableKey")) {
				pack.mCountableKeys.Add(new CountableKey {
					Type = (CountableKeyType)Enum.Parse(typeof(CountableKeyType), node.GetAttribute("Type")),
					Quantity = XmlConvert.ToInt32(node.GetAttribute("Quantity"))
				});
			}
			return pack;
		}
	}
}
