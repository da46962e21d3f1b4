-- Database schema of the purchasing system (T-SQL for SQL Server): every table, the view v_subcat and the
-- function dbo.GetSessionDetail that the code names, plus the rows a first start needs (the roles the code
-- names, the administrator admin/admin - password stored as the uppercase hex MD5 the login checks - and one
-- department). Run once on a new, empty database.

create table users_users (
    uid int identity(1,1) primary key,
    username nvarchar(50) not null,
    password nvarchar(100),
    loginname nvarchar(50) default '',
    displayname nvarchar(50),
    email nvarchar(100),
    department nvarchar(100),
    tel nvarchar(50),
    fax nvarchar(50),
    office nvarchar(100),
    title nvarchar(100),
    staffcode nvarchar(50) default '',
    avtor nvarchar(200),
    intro nvarchar(1000),
    sex nvarchar(10),
    issec int default 0,
    ismgr int default 0,
    isstaff int default 1
)

create table users_roles (
    id int identity(1,1) primary key,
    rolename nvarchar(50) not null,
    issystem int default 0
)

create table users_usersinroles (
    id int identity(1,1) primary key,
    uid int not null,
    rolename nvarchar(50) not null
)

create table users_dept (
    id int identity(1,1) primary key,
    catname nvarchar(100) not null,
    parentid int default 0,
    orderid int default 0
)

create table purchase_session_lists (
    id int identity(1,1) primary key,
    uid int,
    username nvarchar(50),
    appusername nvarchar(50),
    appdept nvarchar(100),
    apptel nvarchar(50),
    appemail nvarchar(100),
    useritname nvarchar(50),
    useritemail nvarchar(100),
    useritdept nvarchar(100),
    isthesame int default 0,
    reason nvarchar(1000),
    types nvarchar(50),
    process int default 1,
    auditstatus int default 0,
    audituid int,
    auditusername nvarchar(50),
    auditdate datetime,
    createdate datetime default getdate()
)

create table purchase_sessiondetails (
    id int identity(1,1) primary key,
    sid int not null,
    category1id int,
    category1name nvarchar(100),
    category2id int,
    category2name nvarchar(100),
    category3id int,
    category3name nvarchar(100),
    number int default 0,
    spec nvarchar(200),
    piece nvarchar(50),
    code nvarchar(50),
    intro nvarchar(1000),
    appuid int,
    appuname nvarchar(50),
    supplyname nvarchar(100),
    productname nvarchar(100),
    price float default 0,
    totalprice float default 0,
    discount float default 100,
    realprice float default 0,
    createdate datetime default getdate()
)

create table purchase_log (
    id int identity(1,1) primary key,
    appid int not null,
    opusername nvarchar(50),
    contents nvarchar(2000),
    result nvarchar(50),
    types nvarchar(50),
    ip nvarchar(50),
    fromid int default 0,
    toid int default 0,
    isprocess int default 0,
    isread int default 0,
    createdate datetime default getdate()
)

create table process_lists (
    id int identity(1,1) primary key,
    listid int,
    opusername nvarchar(50),
    opdate datetime default getdate(),
    reason nvarchar(1000),
    optype nvarchar(50)
)

create table purchase_oplist (
    id int identity(1,1) primary key,
    sid int,
    audituid int,
    submitdate datetime default getdate()
)

create table purchase_categories (
    id int identity(1,1) primary key,
    catname nvarchar(100) not null,
    parentid int default 0,
    orderid int default 0,
    depth int default 0,
    types int,
    uids nvarchar(500),
    usernames nvarchar(1000),
    code nvarchar(50),
    spec nvarchar(200),
    piece nvarchar(50),
    price float default 0
)

create table purchase_products (
    id int identity(1,1) primary key,
    catid int not null,
    productname nvarchar(100),
    code nvarchar(50),
    piece nvarchar(50),
    price float default 0,
    orderid int default 0,
    spec nvarchar(200),
    storein int default 0,
    note nvarchar(1000)
)

create table purchase_supply (
    id int identity(1,1) primary key,
    supplyname nvarchar(100) not null,
    fullname nvarchar(200),
    address nvarchar(200),
    website nvarchar(200),
    fax nvarchar(50),
    zip nvarchar(20)
)

create table purchase_supply_contact (
    id int identity(1,1) primary key,
    sid int not null,
    contactname nvarchar(50),
    job nvarchar(50),
    title nvarchar(50),
    qq nvarchar(50),
    tel nvarchar(50),
    email nvarchar(100),
    address nvarchar(200)
)

create table purchase_product (
    id int identity(1,1) primary key,
    sid int not null,
    catid int not null,
    productname nvarchar(100),
    price float default 0,
    unit nvarchar(50),
    servicename nvarchar(100),
    serviceprice float default 0
)

create table purchase_merchant_list (
    id int identity(1,1) primary key,
    company nvarchar(100) default '',
    username nvarchar(50) default '',
    tel nvarchar(50) default '',
    address nvarchar(200) default ''
)

create table purchase_storeindetails (
    id int identity(1,1) primary key,
    sid int,
    catid int,
    catname nvarchar(100),
    category3name nvarchar(100),
    productid int,
    productname nvarchar(100),
    number int default 0,
    spec nvarchar(200),
    piece nvarchar(50),
    intro nvarchar(1000),
    appuid int,
    appuname nvarchar(50),
    totalprice float default 0,
    createdate datetime default getdate()
)
GO

-- sub-categories with the name of their parent
create view v_subcat as
select c.id, c.catname, c.parentid, c.orderid, c.depth, c.types, c.code, c.spec, c.piece, c.price, p.catname as parentname
from purchase_categories c inner join purchase_categories p on c.parentid = p.id
GO

-- the lines of request @id as one text: "product*quantity;" for each line
create function dbo.GetSessionDetail(@id int) returns nvarchar(4000)
as
begin
    declare @r nvarchar(4000)
    set @r = ''
    select @r = @r + category3name + '*' + cast(number as nvarchar(20)) + ';' from purchase_sessiondetails where sid = @id
    return @r
end
GO

insert into users_roles (rolename, issystem) values ('administrators', 1)
insert into users_roles (rolename, issystem) values ('powerusers', 1)
insert into users_roles (rolename, issystem) values ('audit', 1)
insert into users_roles (rolename, issystem) values ('staff', 1)
insert into users_roles (rolename, issystem) values ('supervisor', 1)
insert into users_roles (rolename, issystem) values ('manager', 1)
insert into users_roles (rolename, issystem) values ('admin manager', 1)
insert into users_roles (rolename, issystem) values ('admin operator', 1)
insert into users_roles (rolename, issystem) values ('general manager', 1)
insert into users_dept (catname, parentid, orderid) values ('Administration', 0, 1)
insert into users_users (username, password, displayname, email, department) values ('admin', '21232F297A57A5A743894A0E4A801FC3', 'Administrator', 'admin@example.com', 'Administration')
insert into users_usersinroles (uid, rolename) values (1, 'administrators')
GO
