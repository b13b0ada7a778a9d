using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Publishmentation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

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

    [Fact]
    public void SelectAndSelecteReadUsers()
    {
        Connector connector = new Connector();
        connector.connect();
        SqlDataReader reader = connector.select("select userName, password from userTable");
        Assert.True(reader.Read());
        Assert.Equal("admin", reader["userName"]);
        connector.disConnect();
        connector.selecte("select password from userTable");
        DataSet dataSet = connector.selecte("select userName from userTable");
        Assert.Equal("admin", dataSet.Tables[0].Rows[0]["userName"]);
    }

    [Fact]
    public void CommandsChangeAndCountUsers()
    {
        Assert.True(AddUser(DBNull.Value, "ghost"));
        Connector connector = new Connector();
        SqlCommand count = new SqlCommand("select count(*) from userTable where userName is null");
        Assert.Equal(1, connector.storeProcedure2(count));
        connector.updateCommand("delete from userTable where userName is null");
        Assert.Equal(0, connector.storeProcedure2(count));
    }

    [Fact]
    public void StoreProcedure3FillsReport()
    {
        SqlCommand report = new SqlCommand("select userName, password from userTable where userName = @userName");
        report.Parameters.AddWithValue("@userName", "admin");
        Connector connector = new Connector();
        connector.storeProcedure3(report);
        DataSet dataSet = connector.storeProcedure3(report);
        Assert.Equal("admin", Assert.Single(dataSet.Tables["Report"].Select())["password"]);
    }

    [Fact]
    public void DatabaseErrorsShowErrorBoxAndGiveFalseZeroOrNull()
    {
        Connector connector = new Connector();
        SqlCommand missing = new SqlCommand("select count(*) from missingTable");
        Assert.False(ClosingErrorBox(() => connector.storeProcedure(new SqlCommand("addUser") { CommandType = CommandType.StoredProcedure })));
        Assert.Equal(0, ClosingErrorBox(() => connector.storeProcedure2(missing)));
        Assert.Null(ClosingErrorBox(() => connector.storeProcedure3(missing)));
        Assert.NotEmpty(connector.selecte("select userName from userTable").Tables[0].Rows);
        ClosingErrorBox(() => connector.updateCommand("delete from missingTable"));
    }

    static bool AddUser(object userName, string password)
    {
        SqlCommand addUser = new SqlCommand("insert into userTable (userName, password) values (@userName, @password)");
        addUser.Parameters.AddWithValue("@userName", userName);
        addUser.Parameters.AddWithValue("@password", password);
        return new Connector().storeProcedure(addUser);
    }

    static T ClosingErrorBox<T>(Func<T> job)
    {
        bool shown = false;
        Timer timer = new Timer { Interval = 200 };
        timer.Tick += delegate { timer.Stop(); shown = true; Application.OpenForms[0].Close(); };
        timer.Start();
        T result = job();
        timer.Dispose();
        Assert.True(shown);
        return result;
    }
}
