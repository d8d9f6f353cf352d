/*
 * Every test calls the static ConnectStringAssembler and ConnectionStringEncryptor with literal
 * strings and reads the results back, often through SqlConnectionStringBuilder, so each assertion
 * checks one string transformation on its own. No connection is opened and the tests share no
 * state.
 */
using System.Data.SqlClient;
using CYVIVEX.Data.SQL_Server;
using CYVIVEX.Data.Utility;
using Xunit;

namespace CYVIVEX.Tests.Data
{
    // Connection strings: assembling and parsing the settings, and passwords through the
    // encryptor (plain ones pass through).
    public class ConnectionStringTests
    {
        [Fact]
        public void SettingsRoundTrip()
        {
            var settings = new SQLSettings { DataSource = "127.0.0.1,1433", DataBase = "CYVIVEX", User = "sa", Password = "secret" };

            string connect = ConnectStringAssembler.GetConnectString(settings);
            var parsed = ConnectStringAssembler.DeAssembleSettings(connect);

            // The assembled string has the keys in the order Data Source, Initial Catalog, User
            // ID, Password, with no trailing semicolon. Parsing it gives every field back, and
            // WindowsAuthentication is false because no Integrated Security key is present.
            Assert.Equal("Data Source=127.0.0.1,1433;Initial Catalog=CYVIVEX;User ID=sa;Password=secret", connect);
            Assert.Equal(("127.0.0.1,1433", "CYVIVEX", "sa", "secret", false),
                (parsed.DataSource, parsed.DataBase, parsed.User, parsed.Password, parsed.WindowsAuthentication));
            // With true as the second argument, the password value is replaced by five asterisks.
            Assert.EndsWith("Password=*****", ConnectStringAssembler.GetConnectString(settings, true));
        }

        /// <summary>
        /// Only "SSPI" counts as Windows authentication; "Integrated Security=true" parses as
        /// false. Every row expects a null password, including the row whose Password value
        /// contains '=' and the empty string.
        /// </summary>
        [Theory]
        [InlineData("Data Source=db;Integrated Security=SSPI;", true, null)]
        [InlineData("Data Source=db;Integrated Security=true;", false, null)]
        [InlineData("Data Source=db;User ID=u;Password=a=b", false, null)]
        [InlineData("", false, null)]
        public void Parsing(string connect, bool windowsAuthentication, string password)
        {
            var settings = ConnectStringAssembler.DeAssembleSettings(connect);
            Assert.Equal(windowsAuthentication, settings.WindowsAuthentication);
            Assert.Equal(password, settings.Password);
        }

        [Fact]
        public void EncryptedPasswordIsReadBackAndPlainOnePassesThrough()
        {
            const string plain = "Data Source=127.0.0.1;Initial Catalog=CYVIVEX;User ID=sa;Password=secret";

            // Only the password inside the string is replaced, so the builder can still parse the
            // result. The encrypted password differs from the plain one and contains an
            // underscore.
            string encrypted = ConnectionStringEncryptor.EncryptConnectionString(plain);
            string password = new SqlConnectionStringBuilder(encrypted).Password;

            Assert.NotEqual("secret", password);
            Assert.Contains("_", password);
            Assert.Equal("secret", new SqlConnectionStringBuilder(ConnectionStringEncryptor.DecryptConnectionString(encrypted)).Password);
            // A string whose password was never encrypted comes back from decryption with its
            // password unchanged.
            Assert.Equal("secret", new SqlConnectionStringBuilder(ConnectionStringEncryptor.DecryptConnectionString(plain)).Password);
            Assert.Equal("*****", new SqlConnectionStringBuilder(ConnectionStringEncryptor.HideConnectionStringPassword(plain)).Password);
        }

        [Fact]
        public void TamperedPasswordIsNotDecrypted()
        {
            string encrypted = ConnectionStringEncryptor.EncryptPassword("secret");
            // Swapping the first character between 'A' and 'B' guarantees a different string,
            // whatever that character was.
            string tampered = (encrypted[0] == 'A' ? "B" : "A") + encrypted.Substring(1);

            // A password that cannot be decrypted is returned as given, without an exception. The
            // same holds for "x_y_z", which contains underscores but was never produced by
            // encryption. An empty password encrypts to an empty string.
            Assert.Equal(tampered, ConnectionStringEncryptor.DecryptPassword(tampered));
            Assert.Equal("x_y_z", ConnectionStringEncryptor.DecryptPassword("x_y_z"));
            Assert.Equal("", ConnectionStringEncryptor.EncryptPassword(""));
        }
    }
}
