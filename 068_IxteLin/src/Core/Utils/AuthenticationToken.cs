/*
 * Packs a login mode, user name, password and database name into one encrypted string, and unpacks
 * such a string again. The public constructors fix the mode and fill the fields through Init.
 * ToEncryptedString joins a mode tag and the three fields with '¦' and encrypts the result.
 * FromTextToken decrypts a string, splits it and maps the tag back to a mode using the same
 * constants. Both directions depend on the field order tag, user, password, database, and on
 * Encryption.Encrypt and Decrypt matching each other.
 */
using System;
using System.Security.Cryptography;
using System.Web.Security;
using IxteLin.Contracts.Fault;
using System.Web;

namespace IxteLin.Core.Utils
{
    internal class AuthenticationToken
    {
        /// <summary>
        /// Mode tags written as the first field; ToEncryptedString and FromEncryptedString must map
        /// them to the same AuthenticationTokenType values.
        /// </summary>
        private const string C_Windows = "WIN";
        private const string C_LorbeLia = "QP";
        private const string C_Anon = "ANON";
        private const string C_WindowsUP = "WINUP";
        private const string C_XSSO = "XSSO";

        public AuthenticationTokenType TokenType { get; private set; }

        public string UserName { get; private set; }

        public string Password { get; private set; }

        public string Database { get; private set; }

        /// <summary>
        /// Used only by FromTextToken, which fills the properties from a decrypted string instead
        /// of through Init.
        /// </summary>
        private AuthenticationToken(){ }

        public static AuthenticationToken FromTextToken(string tokenString)
        {
            AuthenticationToken token = new AuthenticationToken();
            token.FromEncryptedString(tokenString);
            return token;
        }

        public AuthenticationToken(string databaseName)
        {
            Init(AuthenticationTokenType.Anonymous, String.Empty, String.Empty, databaseName);
        }

        public AuthenticationToken(string windowsUserName, string database)
        {
            Init(AuthenticationTokenType.Windows, windowsUserName, String.Empty, database);
        }

        public AuthenticationToken(string userName, string password, string database)
        {
            Init(AuthenticationTokenType.LorbeLia, userName, password, database);
        }

        public AuthenticationToken(string userName, string password, string database, AuthenticationTokenType tokenType)
        {
            Init(tokenType, userName, password, database);
        }

        /// <summary>
        /// Turns null arguments into empty strings, so a token built with missing values encodes
        /// and decodes to empty fields.
        /// </summary>
        private void Init(AuthenticationTokenType tokenType, string userName, string password, string database)
        {
            if (userName == null)
                userName = string.Empty;
            if (password == null)
                password = string.Empty;
            if (database == null)
                database = string.Empty;

            TokenType = tokenType;
            UserName = userName;
            Password = password;
            Database = database;
        }

        private void FromEncryptedString(string token)
        {
            string[] tokens = Encryption.Decrypt(token).Split('¦');
            // Fewer than four fields are rejected with InvalidTokenFault; fields after the fourth
            // are ignored.
            if (tokens.Length < 4)
                Global.Throw("Invalid token", ServiceFaultCode.InvalidTokenFault);

            // A tag not listed here leaves TokenType at the enum's default value.
            switch (tokens[0])
            {
                case C_Anon:
                    TokenType = AuthenticationTokenType.Anonymous;
                    break;
                case C_LorbeLia:
                    TokenType = AuthenticationTokenType.LorbeLia;
                    break;
                case C_Windows:
                    TokenType = AuthenticationTokenType.Windows;
                    break;
                case C_WindowsUP:
                    TokenType = AuthenticationTokenType.WindowsUsernameAndPassword;
                    break;
                case C_XSSO:
                    TokenType = AuthenticationTokenType.ExternalSSO;
                    break;
            }

            UserName = tokens[1];
            Password = tokens[2];
            Database = tokens[3];
        }

        public string ToEncryptedString()
        {
            string tokenType = String.Empty;

            switch (TokenType)
            {
                case AuthenticationTokenType.Anonymous:
                    tokenType = C_Anon;
                    break;
                case AuthenticationTokenType.LorbeLia:
                    tokenType = C_LorbeLia;
                    break;
                case AuthenticationTokenType.Windows:
                    tokenType = C_Windows;
                    break;
                case AuthenticationTokenType.WindowsUsernameAndPassword:
                    tokenType = C_WindowsUP;
                    break;
                case AuthenticationTokenType.ExternalSSO:
                    tokenType = C_XSSO;
                    break;

            }

            // Example: LorbeLia mode with user1, pw and Main gives QP¦user1¦pw¦Main before
            // encryption; a field that itself contains '¦' would split into extra fields on
            // decode.
            string tokenstring = String.Join("¦", new string[] { tokenType, UserName, Password, Database });

            return Encryption.Encrypt(tokenstring);
        }
    }
}
