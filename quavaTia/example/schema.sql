-- quavaTia's example: its own table, run by the SQL Server stand-in at start
CREATE TABLE note (id INTEGER PRIMARY KEY, title NVARCHAR(100) NOT NULL);
INSERT INTO note (title) VALUES ('第一条记录');
INSERT INTO note (title) VALUES ('second note');
