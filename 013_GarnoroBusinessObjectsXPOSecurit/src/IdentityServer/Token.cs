/*
 * Stores a token record through XPO in the SecurityToken table. A string key of up to 100
 * characters identifies each row, and the other columns hold the token's kind, its user, subject
 * and client, a JSON payload and its issue and expiry times. Every setter goes through
 * SetPropertyValue with the property's name, so XPO sees each change before the object is saved.
 */
using System;
using DevExpress.Xpo;

namespace Garnoro.BusinessObjects.XPO.Security.IdentityServer
{
    [Persistent("SecurityToken")]
    public sealed class Token : XPLiteObject
    {
        private string _key;
        private TokenType _tokenType;
        private int _userId;
        private string _subjectId;
        private string _clientId;
        private string _jsonCode;
        private DateTime _issued;
        private DateTime _expiry;

        /// <summary>
        /// Each token belongs to the session passed in, and saving or loading it goes through that
        /// session.
        /// </summary>
        public Token(Session session) : base(session)
        {
        }
        
        [Key]
        [Size(100)]
        public string Key
        {
            get { return _key; }
            set { SetPropertyValue("Key", ref _key, value); }
        }

        public TokenType TokenType
        {
            get { return _tokenType; }
            set { SetPropertyValue("TokenType", ref _tokenType, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetPropertyValue("UserId", ref _userId, value); }
        }

        [Size(200)]
        public string SubjectId
        {
            get { return _subjectId; }
            set { SetPropertyValue("SubjectId", ref _subjectId, value); }
        }
        
        [Size(200)]
        public string ClientId
        {
            get { return _clientId; }
            set { SetPropertyValue("ClientId", ref _clientId, value); }
        }

        /// <summary>
        /// Unlimited size maps to a text column with no length cap, so a JSON payload of any length
        /// fits.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string JsonCode
        {
            get { return _jsonCode; }
            set { SetPropertyValue("JsonCode", ref _jsonCode, value); }
        }

        public DateTime Issued
        {
            get { return _issued; }
            set { SetPropertyValue("Issued", ref _issued, value); }
        }

        public DateTime Expiry
        {
            get { return _expiry; }
            set { SetPropertyValue("Expiry", ref _expiry, value); }
        }
    }
}
