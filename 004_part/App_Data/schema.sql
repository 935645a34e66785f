-- The site's database (SQLite, read through the Jet stand-in stubs/OleDb.cs) and its first rows.
-- Make it with: sqlite3 App_Data/news.db < App_Data/schema.sql
-- Column order is the Access original's: pages read Select * by ordinal. Types are chosen for what
-- Mono.Data.Sqlite returns: INT as Int32 (Long), BIT as Boolean (Yes/No, stored as Jet's -1/0),
-- DATETIME as DateTime; counters are INTEGER (Int64, given as Int32 by the stand-in).
-- Text compares without case, as in Jet.

CREATE TABLE Article (Articleid INTEGER PRIMARY KEY AUTOINCREMENT, Classid INT NOT NULL,
  Title VARCHAR(255) NOT NULL COLLATE NOCASE, Content TEXT NOT NULL COLLATE NOCASE,
  Summary VARCHAR(255) NOT NULL COLLATE NOCASE, Nkey VARCHAR(100) COLLATE NOCASE, IndexTop BIT DEFAULT 0,
  HeadLine BIT DEFAULT 0, HighLight BIT DEFAULT 0, SortTop BIT DEFAULT 0,
  AddTime DATETIME DEFAULT (datetime('now','localtime')), Hits INT DEFAULT 0, ImgNews BIT DEFAULT 0,
  TitleImg VARCHAR(255) COLLATE NOCASE, Topicid INT DEFAULT 0, AddUserName VARCHAR(50) COLLATE NOCASE,
  CheckUserid VARCHAR(50) COLLATE NOCASE, Source VARCHAR(100) COLLATE NOCASE, SourceUrl VARCHAR(255) COLLATE NOCASE,
  Author VARCHAR(50) COLLATE NOCASE, AuthorEmail VARCHAR(100) COLLATE NOCASE, ReMark BIT DEFAULT 0,
  RemarkNum INT DEFAULT 0, VipNews BIT DEFAULT 0, MemberNews BIT DEFAULT 0);

CREATE TABLE Article_nc (Articleid INTEGER PRIMARY KEY AUTOINCREMENT, Classid INT NOT NULL,
  Title VARCHAR(255) NOT NULL COLLATE NOCASE, Content TEXT NOT NULL COLLATE NOCASE,
  Summary VARCHAR(255) NOT NULL COLLATE NOCASE, Nkey VARCHAR(100) COLLATE NOCASE, IndexTop BIT DEFAULT 0,
  HeadLine BIT DEFAULT 0, HighLight BIT DEFAULT 0, SortTop BIT DEFAULT 0,
  AddTime DATETIME DEFAULT (datetime('now','localtime')), ImgNews BIT DEFAULT 0,
  TitleImg VARCHAR(255) COLLATE NOCASE, Topicid INT DEFAULT 0, AddUserName VARCHAR(50) COLLATE NOCASE,
  Source VARCHAR(100) COLLATE NOCASE, SourceUrl VARCHAR(255) COLLATE NOCASE, Author VARCHAR(50) COLLATE NOCASE,
  AuthorEmail VARCHAR(100) COLLATE NOCASE, ReMark BIT DEFAULT 0);

CREATE TABLE Article_temp (MemberName VARCHAR(50) NOT NULL PRIMARY KEY COLLATE NOCASE, Content TEXT COLLATE NOCASE);

CREATE TABLE aClass (Classid INTEGER PRIMARY KEY AUTOINCREMENT, ClassName VARCHAR(50) NOT NULL COLLATE NOCASE,
  Parentid INT DEFAULT 0, Orderid INT DEFAULT 1, Depth INT DEFAULT 0, Child INT DEFAULT 0, LastNode BIT DEFAULT -1,
  CanAdd BIT DEFAULT -1, ImgClass BIT DEFAULT 0, ShowPic BIT DEFAULT 0, ClassPic VARCHAR(255) COLLATE NOCASE,
  ClassStyle VARCHAR(255) COLLATE NOCASE, ClassSummary VARCHAR(255) COLLATE NOCASE, HeadCode TEXT COLLATE NOCASE,
  FootCode TEXT COLLATE NOCASE);

CREATE TABLE aTopic (Topicid INTEGER PRIMARY KEY AUTOINCREMENT, Topic VARCHAR(100) NOT NULL COLLATE NOCASE,
  AddTime DATETIME DEFAULT (datetime('now','localtime')));

CREATE TABLE aBulletin (Bulletinid INTEGER PRIMARY KEY AUTOINCREMENT,
  BulletinTitle VARCHAR(100) NOT NULL COLLATE NOCASE, BulletinBody TEXT COLLATE NOCASE,
  MemberName VARCHAR(50) COLLATE NOCASE, AddDate DATETIME DEFAULT (datetime('now','localtime')),
  EndDate DATETIME NOT NULL);

CREATE TABLE aPoll (Voteid INTEGER PRIMARY KEY AUTOINCREMENT, VoteTitle VARCHAR(100) NOT NULL COLLATE NOCASE,
  VoteItems TEXT NOT NULL COLLATE NOCASE, VoteNum TEXT NOT NULL COLLATE NOCASE, Multiple BIT DEFAULT 0,
  inIndex BIT DEFAULT 0, CanView BIT DEFAULT -1);

CREATE TABLE aLink (Linkid INTEGER PRIMARY KEY AUTOINCREMENT, LinkName VARCHAR(50) NOT NULL COLLATE NOCASE,
  LinkUrl VARCHAR(255) NOT NULL COLLATE NOCASE, LinkRemark VARCHAR(255) NOT NULL COLLATE NOCASE,
  LinkLogo VARCHAR(255) COLLATE NOCASE, MemberName VARCHAR(50) COLLATE NOCASE, LinkPassed BIT DEFAULT 0,
  LinkIndex BIT DEFAULT 0);

CREATE TABLE aKey (Keyid INTEGER PRIMARY KEY AUTOINCREMENT, KeyName VARCHAR(50) NOT NULL COLLATE NOCASE,
  KeyUrl VARCHAR(255) NOT NULL COLLATE NOCASE, KeyAlt VARCHAR(100) COLLATE NOCASE);

CREATE TABLE PopMenu (Menuid INTEGER PRIMARY KEY AUTOINCREMENT, MenuName VARCHAR(50) NOT NULL COLLATE NOCASE,
  Parentid INT DEFAULT 0, Orderid INT DEFAULT 1, MenuUrl VARCHAR(255) COLLATE NOCASE,
  MenuAlt VARCHAR(100) COLLATE NOCASE, Target BIT DEFAULT 0);

CREATE TABLE Member (Memberid INTEGER PRIMARY KEY AUTOINCREMENT, MemberName VARCHAR(50) NOT NULL COLLATE NOCASE,
  MemberPass VARCHAR(50) NOT NULL COLLATE NOCASE, AddNum INT DEFAULT 0, Groupid INT DEFAULT 0,
  AddDate DATETIME DEFAULT (datetime('now','localtime')), LogTimes INT DEFAULT 0,
  LastLog DATETIME DEFAULT (datetime('now','localtime')), Email VARCHAR(100) NOT NULL COLLATE NOCASE,
  HideEmail BIT DEFAULT 0, QQ VARCHAR(20) COLLATE NOCASE, ICQ VARCHAR(20) COLLATE NOCASE, MSN VARCHAR(100) COLLATE NOCASE,
  Question VARCHAR(100) NOT NULL COLLATE NOCASE, Answer VARCHAR(100) NOT NULL COLLATE NOCASE, Sex BIT DEFAULT 0,
  Birthday DATETIME, RealName VARCHAR(50) COLLATE NOCASE, Country VARCHAR(50) COLLATE NOCASE,
  Province VARCHAR(50) COLLATE NOCASE, City VARCHAR(50) COLLATE NOCASE, Phone VARCHAR(50) COLLATE NOCASE,
  Address VARCHAR(255) COLLATE NOCASE, Postcode VARCHAR(20) COLLATE NOCASE, BloodType VARCHAR(10) COLLATE NOCASE,
  Job VARCHAR(50) NOT NULL COLLATE NOCASE, Edu VARCHAR(50) NOT NULL COLLATE NOCASE, School VARCHAR(100) COLLATE NOCASE,
  Photo VARCHAR(255) COLLATE NOCASE, Introduction VARCHAR(255) COLLATE NOCASE, Vip BIT DEFAULT 0,
  MemberLock BIT DEFAULT 0);

CREATE TABLE Groups (Groupid INTEGER PRIMARY KEY AUTOINCREMENT, GroupName VARCHAR(50) NOT NULL COLLATE NOCASE,
  MemberNum INT DEFAULT 0, Article BIT DEFAULT 0, Bulletin BIT DEFAULT 0, Class BIT DEFAULT 0,
  Member BIT DEFAULT 0, Link BIT DEFAULT 0, Maintain BIT DEFAULT 0);

CREATE TABLE Logs (Logid INTEGER PRIMARY KEY AUTOINCREMENT, MemberName VARCHAR(50) COLLATE NOCASE,
  LogContent VARCHAR(100) COLLATE NOCASE, ExecuteTime DATETIME DEFAULT (datetime('now','localtime')));

CREATE TABLE Remark (Remarkid INTEGER PRIMARY KEY AUTOINCREMENT, Articleid INT NOT NULL,
  MemberName VARCHAR(50) COLLATE NOCASE, RemarkBody VARCHAR(255) NOT NULL COLLATE NOCASE,
  Face VARCHAR(50) COLLATE NOCASE, MemberIP VARCHAR(50) COLLATE NOCASE,
  AddTime DATETIME DEFAULT (datetime('now','localtime')));

CREATE TABLE GuestBook (Messageid INTEGER PRIMARY KEY AUTOINCREMENT, Title VARCHAR(100) COLLATE NOCASE,
  Caller VARCHAR(50) COLLATE NOCASE, Content TEXT COLLATE NOCASE, CallerEmail VARCHAR(100) COLLATE NOCASE,
  CallerIP VARCHAR(50) COLLATE NOCASE, AddTime DATETIME DEFAULT (datetime('now','localtime')));

-- Group 0: ordinary members (registration leaves Groupid at 0; the member pages list the groups).
-- Group 1: the super administrators, with every right.
INSERT INTO Groups (Groupid, GroupName, MemberNum, Article, Bulletin, Class, Member, Link, Maintain)
  VALUES (0, '普通会员', 0, 0, 0, 0, 0, 0, 0);
INSERT INTO Groups (Groupid, GroupName, MemberNum, Article, Bulletin, Class, Member, Link, Maintain)
  VALUES (1, '超级管理员', 1, -1, -1, -1, -1, -1, -1);

-- The founder, admin / admin888: the password as TextFormat.EncryptPassWord stores it (MD5, upper-case hex).
INSERT INTO Member (Memberid, MemberName, MemberPass, Groupid, Email, Question, Answer, Job, Edu)
  VALUES (1, 'admin', '7FEF6171469E80D32C0559F88B377245', 1, 'admin@localhost', '管理员', 'admin', '其他', '其他');

-- The navigation control needs at least one top-level menu; the others link the public pages nothing else reaches.
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('首页', 0, 1, 'index.aspx', 0);
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('新闻搜索', 0, 2, 'search.aspx', 0);
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('热点新闻', 0, 3, 'hot.aspx', 0);
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('图片新闻', 0, 4, 'picture.aspx', 0);
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('新闻专题', 0, 5, 'topic.aspx', 0);
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('网站地图', 0, 6, 'navigatemap.aspx', 0);
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('网站调查', 0, 7, 'polls.aspx', 0);
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('意见反馈', 0, 8, 'message.aspx', 0);
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('网站简介', 0, 9, 'aboutus.aspx', 0);
INSERT INTO PopMenu (MenuName, Parentid, Orderid, MenuUrl, Target) VALUES ('RSS订阅', 0, 10, 'Utility/Rss.aspx', 0);
