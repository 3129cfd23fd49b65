CREATE TABLE IF NOT EXISTS Project (ProjGID varchar(36) PRIMARY KEY, ProjCode varchar(50) UNIQUE, ProjTitle varchar(255), ProjType int, ProjMeasurementParams varchar(2000));
CREATE TABLE IF NOT EXISTS WPs (WPGID varchar(36) PRIMARY KEY, ProjGID varchar(36) NOT NULL, ObjParentGID varchar(36), ObjType varchar(4), ObjPos int, WPDescr varchar(255), WPUnit varchar(20), WPPrice float, WPCode varchar(50), WPId int);
CREATE TABLE IF NOT EXISTS ProjMeasurementCategs (MCGID varchar(36) PRIMARY KEY, ProjGID varchar(36) NOT NULL, MCNo int, MCName varchar(100));
CREATE TABLE IF NOT EXISTS ObjectStatus (ObjId varchar(100), UseMode int, UserId int);
