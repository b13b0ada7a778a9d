create table userTable
(
    userName nvarchar(50),
    password nvarchar(50)
);
