using System.Data.SqlClient;
using Publishmentation;
using Xunit;

public class ConnectorTests
{
    [Fact]
    public void LoginVerificationChecksUserNameAndPassword()
    {
        Assert.True(AddUser("reader", "secret"));
        LoginClass login = new LoginClass();
        Assert.True(login.loginVerification("reader", "secret"));
        Assert.False(login.loginVerification("reader", "wrong"));
        Assert.False(login.loginVerification("", "secret"));
    }

    static bool AddUser(object userName, string password)
    {
        SqlCommand addUser = new SqlCommand("insert into userTable (userName, password) values (@userName, @password)");
        addUser.Parameters.AddWithValue("@userName", userName);
        addUser.Parameters.AddWithValue("@password", password);
        return new Connector().storeProcedure(addUser);
    }
}
