-- Common.sdf: settings, subjects (textbooks), data folders (paths), CSV conversions (PropertyConv).
-- RootFolder, TempFolder and the paths are set to the machine's folders by layout.sh.
CREATE TABLE settings (name NVARCHAR(50) PRIMARY KEY, value NVARCHAR(255));
INSERT INTO settings VALUES ('RootFolder', '');
INSERT INTO settings VALUES ('TempFolder', '');
INSERT INTO settings VALUES ('Sushiki30', 'ON');
INSERT INTO settings VALUES ('QuestionGridSave', 'ON');
INSERT INTO settings VALUES ('KanriMenu', 'ON');
INSERT INTO settings VALUES ('Kyoka', '数学');
INSERT INTO settings VALUES ('KyokaID', 'Math');

CREATE TABLE textbooks (code NVARCHAR(20) PRIMARY KEY, title NVARCHAR(50));
INSERT INTO textbooks VALUES ('Math', '数学');
INSERT INTO textbooks VALUES ('Science', '理科');

-- path: relative to the sysavel folder here; layout.sh makes it absolute.
CREATE TABLE paths (kyoka_id NVARCHAR(20), name NVARCHAR(20), my_flg INTEGER, path NVARCHAR(255));
INSERT INTO paths VALUES ('Math', 'question', 0, 'Math/question');
INSERT INTO paths VALUES ('Math', 'question', 1, 'Math/question');
INSERT INTO paths VALUES ('Math', 'print', 0, 'Math/print');
INSERT INTO paths VALUES ('Math', 'print', 1, 'Math/my_print_data');
INSERT INTO paths VALUES ('Math', 'my_print', 0, 'Math/my_print');
INSERT INTO paths VALUES ('Math', 'image', 0, 'Math/image');
INSERT INTO paths VALUES ('Science', 'question', 0, 'Science/question');
INSERT INTO paths VALUES ('Science', 'question', 1, 'Science/question');
INSERT INTO paths VALUES ('Science', 'print', 0, 'Science/print');
INSERT INTO paths VALUES ('Science', 'print', 1, 'Science/my_print_data');
INSERT INTO paths VALUES ('Science', 'my_print', 0, 'Science/my_print');
INSERT INTO paths VALUES ('Science', 'image', 0, 'Science/image');

-- Read by position: column 2 the CSV form, column 4 its key.
CREATE TABLE PropertyConv (id INTEGER PRIMARY KEY, bunrui NVARCHAR(50), csv NVARCHAR(50), value NVARCHAR(100), code NVARCHAR(20));
INSERT INTO PropertyConv VALUES (1, '学校種', 'J', '中学校', '01');
INSERT INTO PropertyConv VALUES (2, '学校種', 'H', '高等学校', '02');
INSERT INTO PropertyConv VALUES (3, '収録冊子（分類）', 'K', '教科書', '01');
INSERT INTO PropertyConv VALUES (4, '収録冊子（分類）', 'W', '問題集', '02');
INSERT INTO PropertyConv VALUES (5, '収録冊子（分類）', 'KM', '教科書マイノート', '03');
INSERT INTO PropertyConv VALUES (6, '収録冊子（分類）', 'SD', '指導書DVD', '04');
INSERT INTO PropertyConv VALUES (7, '収録冊子（名称）', '1', '1年', '01');
INSERT INTO PropertyConv VALUES (8, '収録冊子（名称）', '2', '2年', '02');
INSERT INTO PropertyConv VALUES (9, '収録冊子（名称）', '3', '3年', '03');
INSERT INTO PropertyConv VALUES (10, '著作権', '1', '可', '01');
INSERT INTO PropertyConv VALUES (11, '著作権', '0', '不可', '02');
INSERT INTO PropertyConv VALUES (12, '難易度', '1', '基本', '01');
INSERT INTO PropertyConv VALUES (13, '難易度', '2', '標準', '02');
INSERT INTO PropertyConv VALUES (14, '難易度', '3', '発展', '03');
