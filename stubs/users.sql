-- Sample data for the SQL Server stand-in (stubs/SqlServer): a user to sign in as.
insert into userTable (userName, password) values ('admin', 'admin');
