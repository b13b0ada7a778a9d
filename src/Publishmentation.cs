/*
 * Wraps one SQL Server connection, command, adapter and DataSet behind helpers that run queries,
 * non-query statements and caller-built commands, plus a login check that looks for a matching
 * user row. The command-taking helpers open the connection themselves and close it in finally.
 * select needs the caller to have called connect, while selecte leaves opening to the adapter's
 * Fill. The helpers share myCommand, myAdapter and myDataSet, so each call overwrites the previous
 * command text or cached table. Database errors show a message box and return false, 0 or null
 * instead of throwing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;

namespace Publishmentation
{
    public class Connector
    {
        /// <summary>
        /// Default target is the local server using Windows authentication; the string-taking
        /// constructor replaces it.
        /// </summary>
        public SqlConnection myConnection = new SqlConnection("server=(local);database=Publishmentation;Integrated Security=true");   
        private SqlDataReader myReader;
        private SqlCommand myCommand = new SqlCommand("select *From M_User");
        private SqlDataAdapter myAdapter = new SqlDataAdapter();
        public DataSet myDataSet = new DataSet();   
        public string userName;    //Username of user :)

        /// <summary>
        /// Binds the shared command to the connection and adapter so select and selecte reuse them
        /// without rewiring.
        /// </summary>
        public Connector()
        {  
            myCommand.Connection = myConnection;
            myAdapter.SelectCommand = myCommand;
        }
        /// <summary>
        /// Chains to the default constructor first, so the command and adapter wiring exists before
        /// the connection string is swapped.
        /// </summary>
        public Connector(string ConnectionString) : this()
        {
            myConnection.ConnectionString = ConnectionString;
        }

        public void connect()
        {
            myConnection.Open();
        }
        public void disConnect()
        {
            myConnection.Close();
        }

        /// <summary>
        /// The returned reader stays tied to the open connection, so the caller must call connect
        /// beforehand and finish reading before disConnect or another command.
        /// </summary>
        public SqlDataReader select(string selectCommand)
        {
            myCommand.CommandText = selectCommand;
            
            return myReader = myCommand.ExecuteReader();
        }

        public DataSet selecte(string selectCommand)
        {
            myCommand.CommandText = selectCommand;
            myAdapter.SelectCommand = myCommand;
            // Fill with no table name writes into "Table"; resetting it first stops the previous
            // query's rows from mixing with the new result.
            myDataSet.Tables["Table"]?.Reset();
            myAdapter.Fill(myDataSet);
            return myDataSet;
        }
        
        /// <summary>
        /// Runs any non-query statement, and every exception type is caught here.
        /// </summary>
        public Boolean updateCommand(string selectCommand)
        {
            try
            {
                this.connect();
                myCommand.CommandText = selectCommand;
                myCommand.ExecuteNonQuery();
                return true;
            }
            catch 
            { 
                MessageBox.Show("!ارتباط با بانک اطلاعاتی با مشکل روبرو شده است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return false;
            }
            finally 
            { 
                this.disConnect(); 
            }
        }

        /// <summary>
        /// The caller prepares text, type and parameters, and only the connection is attached here;
        /// non-SQL exceptions still propagate after finally closes.
        /// </summary>
        public Boolean storeProcedure(SqlCommand command)
        {
            try
            {
                this.connect();
                command.Connection = myConnection;
                command.ExecuteNonQuery();
                return true;
            }
            catch (SqlException sqlEx)
            {
                MessageBox.Show("!ارتباط با بانک اطلاعاتی با مشکل روبرو شده است", sqlEx.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                this.disConnect();
            }
        }

        public Int32 storeProcedure2(SqlCommand command)
        {
            try
            {
                this.connect();
                command.Connection = myConnection;
                // ExecuteScalar gives the first column of the first row; a null or DBNull result
                // converts to 0, the same value returned on failure.
                return Convert.ToInt32(command.ExecuteScalar());
            }
            catch(SqlException)
            {
                MessageBox.Show("!ارتباط با بانک اطلاعاتی با مشکل روبرو شده است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Dropping the DataSet discards every cached table, not just the one this call
                // used.
                this.myDataSet = new DataSet();

                return 0;
            }
            finally
            {
                this.disConnect();
            }
        }

        public DataSet storeProcedure3(SqlCommand command)
        {
            try
            {
                this.connect();

                command.Connection = myConnection;

                // The adapter keeps this command as its select command until selecte reassigns
                // myCommand.
                myAdapter.SelectCommand = command;

                myDataSet.Tables["Report"]?.Reset();

                // Results land in the "Report" table, which is reset first so repeated reports
                // replace earlier rows.
                myAdapter.Fill(myDataSet, "Report");

                return myDataSet;
            }
            catch (SqlException)
            {
                MessageBox.Show("!ارتباط با بانک اطلاعاتی با مشکل روبرو شده است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);

                this.myDataSet = new DataSet();

                return null;
            }
            finally
            {
                this.disConnect();
            }
        } 
    }

    class LoginClass
    {
        Connector connection = new Connector();
        SqlDataReader dataReader;

        public bool loginVerification(string userName, string password)
        {
            try
            {
                connection.connect();
                // Values are passed as parameters; success means at least one row matches both
                // name and password.
                SqlCommand loginCommand = new SqlCommand("select userName,password from userTable where userName=@userName and password=@password", connection.myConnection);
                loginCommand.Parameters.AddWithValue("@userName", (object)userName ?? DBNull.Value);
                loginCommand.Parameters.AddWithValue("@password", (object)password ?? DBNull.Value);
                this.dataReader = loginCommand.ExecuteReader();
                if (!(dataReader.Read()))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("!ارتباط با بانک اطلاعاتی با مشکل روبرو شده است", "خطا", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Exit is requested but the method still returns false to its caller.
                Application.Exit();
                return false;
            }
            finally
            {
                // Runs on every path, including the early false return and the catch.
                connection.disConnect();
            }

            return true;
        }
    }
}
