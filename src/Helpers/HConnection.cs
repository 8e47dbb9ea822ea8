/*
 * Opens and closes one Oracle connection kept in a static property, so every HConnection instance
 * shares it. Open first checks that the connection string has exactly three semicolon-separated
 * key=value pairs whose keys are User Id, Password or Data Source. Only then does it build and
 * open the connection. If opening fails, the shared connection is cleared and the error is
 * rethrown.
 */
using Oracle.DataAccess.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LDDC.Helpers
{
    public class HConnection
    {
        public void Open(string connectionString)
        {
            // The check runs before any OracleConnection is built, so a rejected string leaves the
            // existing Connection as it was.
            if (IsConnectionStringValid(connectionString))
            {
                Connection = new OracleConnection(connectionString);

                try
                {
                    Connection.Open();
                }
                catch
                {
                    // Clearing the property means later readers and Close see null rather than a
                    // connection that never opened.
                    Connection = null;
                    throw;
                }
            }
            else
            {
                throw new InvalidOperationException("Invalid connection string!");
            }
        }

        public void Close()
        {
            if (Connection != null && Connection.State != System.Data.ConnectionState.Closed)
            {
                Connection.Close();
            }
        }

        /// <summary>
        /// Keys are compared case-sensitively and without trimming, so "user id=a" or " Password=b"
        /// fails. Duplicate keys pass, because only membership is checked. An empty value such as
        /// "Password=" splits into one part and fails, and so does a value containing '=', which
        /// splits into three.
        /// </summary>
        private bool IsConnectionStringValid(string connectionString)
        {
            var allowedKeys = new List<string> { "User Id", "Password", "Data Source" };

            var connectionParams = connectionString.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            if (connectionParams.Count() != 3)
            {
                return false;
            }

            foreach (var param in connectionParams)
            {
                var config = param.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);

                if (config.Count() != 2)
                {
                    return false;
                }

                if (!allowedKeys.Contains(config[0]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The property is static although the class is instantiated, so all instances read and
        /// replace the same connection.
        /// </summary>
        public static OracleConnection Connection { get; set; }
    }
}
