-- 预约系统数据库结构：列的顺序即代码中 insert into ... values (...) 的顺序
SET NAMES utf8;

CREATE TABLE ta01xtpz (
  id int NOT NULL AUTO_INCREMENT,
  fisize int NOT NULL DEFAULT 20,
  fbsfzc bit(1) NOT NULL DEFAULT b'0',
  fbsfsh bit(1) NOT NULL DEFAULT b'1',
  fntzxx text NOT NULL,
  fvxymc varchar(500) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE ta02yhmc (
  id int NOT NULL AUTO_INCREMENT,
  fvyhgh varchar(50) NOT NULL,
  fvyhxm varchar(50) NOT NULL,
  fvyhmm varchar(50) NOT NULL,
  fvyhdh varchar(50) NOT NULL DEFAULT '',
  fvyhyx varchar(100) NOT NULL DEFAULT '',
  fvyhsj varchar(50) NOT NULL DEFAULT '',
  fvyhsm varchar(200) NOT NULL DEFAULT '',
  fvyqbm varchar(100) NOT NULL DEFAULT '',
  fbsfky bit(1) NOT NULL DEFAULT b'1',
  fiyhly int NOT NULL DEFAULT 2,
  fiyhlx int NOT NULL DEFAULT 1,
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE ta03rzjl (
  id int NOT NULL AUTO_INCREMENT,
  firyid int NOT NULL DEFAULT 0,
  fvczsj varchar(50) NOT NULL DEFAULT '',
  ftcznr text NOT NULL,
  fvczip varchar(50) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE tb04dxmc (
  id int NOT NULL AUTO_INCREMENT,
  fvdxmc varchar(100) NOT NULL,
  fvdxsm varchar(500) NOT NULL DEFAULT '',
  fiplsx int NOT NULL DEFAULT 1,
  figlid int NOT NULL,
  fidxsl int NOT NULL DEFAULT 1,
  fipbxm int NOT NULL DEFAULT 1,
  fixdsc int NOT NULL DEFAULT 1,
  fixdkc int NOT NULL DEFAULT 0,
  fixszs int NOT NULL DEFAULT 10,
  ftjcsz varchar(1000) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  CONSTRAINT tb04dxmc_figlid_ta02yhmc_1 FOREIGN KEY (figlid) REFERENCES ta02yhmc (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE tb05pljy (
  id int NOT NULL AUTO_INCREMENT,
  fidxid int NOT NULL,
  fijylx int NOT NULL,
  fijyxh int NOT NULL DEFAULT 0,
  fvjyks varchar(20) NOT NULL DEFAULT '00000000',
  fvjyjs varchar(20) NOT NULL DEFAULT '00000000',
  PRIMARY KEY (id),
  CONSTRAINT tb05pljy_fidxid_tb04dxmc_1 FOREIGN KEY (fidxid) REFERENCES tb04dxmc (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE tb06yyjh (
  id int NOT NULL AUTO_INCREMENT,
  fidxid int NOT NULL,
  firyid int NOT NULL,
  fvrqbm varchar(8) NOT NULL,
  fijcxh int NOT NULL,
  fidxsl int NOT NULL DEFAULT 0,
  PRIMARY KEY (id),
  CONSTRAINT tb06yyjh_fidxid_tb04dxmc_1 FOREIGN KEY (fidxid) REFERENCES tb04dxmc (id),
  CONSTRAINT tb06yyjh_firyid_ta02yhmc_1 FOREIGN KEY (firyid) REFERENCES ta02yhmc (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE tb05tszm (
  id int NOT NULL AUTO_INCREMENT,
  fitsxh int NOT NULL,
  fvtszm varchar(100) NOT NULL DEFAULT '',
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE tb06scwd (
  id int NOT NULL AUTO_INCREMENT,
  fvwjmc varchar(200) NOT NULL,
  fbsfzd bit(1) NOT NULL DEFAULT b'0',
  PRIMARY KEY (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

CREATE TABLE tb07kcxx (
  id int NOT NULL AUTO_INCREMENT,
  firyid int NOT NULL,
  fvxymc varchar(100) NOT NULL DEFAULT '',
  fvzydm varchar(50) NOT NULL DEFAULT '',
  fvzymc varchar(100) NOT NULL DEFAULT '',
  fixlcc int NOT NULL DEFAULT 0,
  fvkcdm varchar(50) NOT NULL DEFAULT '',
  fvkcmc varchar(100) NOT NULL DEFAULT '',
  fvxsbj varchar(100) NOT NULL DEFAULT '',
  fixsrs int NOT NULL DEFAULT 0,
  fizkss int NOT NULL DEFAULT 0,
  fisyks int NOT NULL DEFAULT 0,
  fvxxsm varchar(500) NOT NULL DEFAULT '',
  PRIMARY KEY (id),
  CONSTRAINT tb07kcxx_firyid_ta02yhmc_1 FOREIGN KEY (firyid) REFERENCES ta02yhmc (id)
) ENGINE=InnoDB DEFAULT CHARSET=utf8;

-- 初始数据：系统设置、管理员（工号 admin，初始密码为工号两遍）、一名对象管理员和一个预约对象
INSERT INTO ta01xtpz VALUES (1, 20, b'0', b'1', '', '');
INSERT INTO ta02yhmc VALUES (2, 'admin', '管理员', 'f6fdffe48c908deb0f4c3bd36c032e72', '13800000000', 'admin@example.com', '13800000000', '无', '', b'1', 2, 0);
INSERT INTO ta02yhmc VALUES (3, '1001', '张老师', '00936b9285d6b8665ae9122993fb8e91', '13800000001', 'teacher@example.com', '13800000001', '无', '', b'1', 2, 1);
INSERT INTO tb04dxmc VALUES (1, '多媒体教室', '', 1, 3, 1, 1, 1, 0, 10, '第1-2节|第3-4节|第5-6节|第7-8节|第9-10节');
