-- Repository.sdf of one subject: questions, their property values and the grid table built from
-- them (GridTbl: K<type id> per property, K1030 closing the standard ones, then the Auth 4 items),
-- prints with their question lists, print templates (p_templates) and name columns (p_names).
CREATE TABLE questions (id NVARCHAR(6) PRIMARY KEY, title NVARCHAR(255), category_code NVARCHAR(50), my_flg NVARCHAR(20), created DATETIME, modified DATETIME, filename NVARCHAR(255), uppdate INTEGER);
CREATE TABLE property_types (id NVARCHAR(10) PRIMARY KEY, name NVARCHAR(100), memo NVARCHAR(100), search INTEGER, Auth INTEGER, input_method INTEGER, input_option NVARCHAR(1000));
CREATE TABLE property_values (question_id NVARCHAR(6), type_id NVARCHAR(10), value NVARCHAR(1000), created DATETIME, modified DATETIME);
CREATE TABLE GridTbl (id NVARCHAR(6) PRIMARY KEY, title NVARCHAR(255), category_code NVARCHAR(50), my_flg NVARCHAR(20), filename NVARCHAR(255), created DATETIME, modified DATETIME, K1001 NVARCHAR(255), K1002 NVARCHAR(255), K1003 NVARCHAR(255), K1004 NVARCHAR(255), K1005 NVARCHAR(255), K1006 NVARCHAR(255), K1007 NVARCHAR(255), K1008 NVARCHAR(255), K1010 NVARCHAR(255), K1011 NVARCHAR(255), K1012 NVARCHAR(255), K1016 NVARCHAR(255), K1017 NVARCHAR(255), K1018 NVARCHAR(255), K1019 NVARCHAR(255), K1021 NVARCHAR(255), K1022 NVARCHAR(255), K1025 NVARCHAR(255), K1026 NVARCHAR(255), K1027 NVARCHAR(255), K1028 NVARCHAR(255), K1030 NVARCHAR(255), K1031 NVARCHAR(255));
CREATE TABLE prints (id NVARCHAR(6) PRIMARY KEY, title NVARCHAR(255), directory_code NVARCHAR(50), category_code NVARCHAR(50), template_id NVARCHAR(10), name_id NVARCHAR(10), name_col_id NVARCHAR(10), name_ans_id NVARCHAR(10), my_flg NVARCHAR(20), created DATETIME, modified DATETIME, filename NVARCHAR(255));
CREATE TABLE print_list (print_id NVARCHAR(6), question_id NVARCHAR(6), sort_no INTEGER);
CREATE TABLE p_templates (id NVARCHAR(10) PRIMARY KEY, title NVARCHAR(255), filename NVARCHAR(255));
CREATE TABLE p_names (id NVARCHAR(10) PRIMARY KEY, title NVARCHAR(255), filename NVARCHAR(255));

-- property types: search 1 = shown in the search panel; Auth 4 = added item (right panel);
-- input_method 1 text, 2 check boxes / radio buttons, 3 pull-down, 4 check box; input_option: choices split by |.
INSERT INTO property_types (id, name, memo, search, Auth, input_method, input_option) VALUES
  ('1001', '教科・科目', '教科・科目', 0, 1, 1, ''),
  ('1002', '領域', '領域', 0, 1, 3, '数と式|図形|関数|データの活用'),
  ('1003', '学校種', '学校種', 0, 1, 3, '中学校|高等学校'),
  ('1004', '収録冊子（年度）', '年度', 0, 1, 1, ''),
  ('1005', '収録冊子（分類）', '冊子', 0, 1, 2, '教科書|問題集'),
  ('1006', '収録冊子（名称）', '冊子学年', 0, 1, 3, '1年|2年|3年'),
  ('1007', 'ページ', 'ページ', 1, 1, 1, ''),
  ('1008', '問題種', '問題種', 0, 1, 1, ''),
  ('1010', '問題番号', '問題番号', 0, 1, 1, ''),
  ('1011', '学年・教科・科目（指導要領）', '指導要領', 0, 1, 3, '中1数学|中2数学|中3数学'),
  ('1012', '著作権（二次利用）', '著作権', 0, 1, 1, ''),
  ('1016', '型', '型', 0, 1, 1, ''),
  ('1017', '章名', '章名', 0, 1, 3, ''),
  ('1018', '節名', '節名', 0, 1, 3, ''),
  ('1019', '項名', '項名', 0, 1, 3, ''),
  ('1021', '備考', 'キーワード', 1, 1, 1, ''),
  ('1022', '難易度', '難易度', 1, 1, 2, '基本|標準|発展'),
  ('1025', '問題著作者', '問題著作者', 0, 1, 1, ''),
  ('1026', '著作権備考', '著作権備考', 0, 1, 1, ''),
  ('1027', 'データ入力者', 'データ入力者', 0, 1, 1, ''),
  ('1028', '図版・写真作成者', '図版・写真作成者', 0, 1, 1, ''),
  ('1030', '学年', '学年', 0, 1, 3, ''),
  ('1031', '確認者', '確認者', 0, 4, 1, '');

INSERT INTO questions (id, title, category_code, my_flg, created, modified, filename, uppdate) VALUES
  ('101001', '正負の数の加法', '01010201', '収録データ', '2021-04-01 09:00:00', '2021-04-01 09:00:00', '正負の数の加法_20210401-090000.docx', 0),
  ('101002', '絶対値の問題', '01010102', '収録データ', '2021-04-02 09:00:00', '2021-04-02 09:00:00', '絶対値の問題_20210402-090000.docx', 0),
  ('101003', '単項式と多項式', '02010101', '収録データ', '2021-04-03 09:00:00', '2021-04-03 09:00:00', '単項式と多項式_20210403-090000.docx', 0),
  ('201001', 'マイ問題 文字式の表し方', '01020101', 'マイデータ', '2023-05-10 15:30:00', '2023-05-10 15:30:00', 'マイ問題 文字式の表し方_20230510-153000.docx', 1);

-- one row per question and property (empty values are not stored)
INSERT INTO property_values (question_id, type_id, value) VALUES
  ('101001', '1001', '数学'),
  ('101001', '1003', '中学校'),
  ('101001', '1004', '2021'),
  ('101001', '1005', '教科書'),
  ('101001', '1006', '1年'),
  ('101001', '1007', '012'),
  ('101001', '1008', '練習問題'),
  ('101001', '1010', '1'),
  ('101001', '1011', '中1数学'),
  ('101001', '1012', '可'),
  ('101001', '1016', '計算'),
  ('101001', '1021', '正負 加法'),
  ('101001', '1022', '基本'),
  ('101001', '1025', '山田太郎'),
  ('101001', '1027', '佐藤花子'),
  ('101001', '1030', '中1'),
  ('101001', '1017', '正の数と負の数'),
  ('101001', '1018', '加法と減法'),
  ('101001', '1019', '加法'),
  ('101001', '1031', '確認済'),
  ('101002', '1001', '数学'),
  ('101002', '1003', '中学校'),
  ('101002', '1004', '2021'),
  ('101002', '1005', '問題集'),
  ('101002', '1006', '1年'),
  ('101002', '1007', '020'),
  ('101002', '1008', '問'),
  ('101002', '1010', '2'),
  ('101002', '1011', '中1数学'),
  ('101002', '1012', '可'),
  ('101002', '1016', '記述'),
  ('101002', '1021', '絶対値 数直線'),
  ('101002', '1022', '標準'),
  ('101002', '1025', '山田太郎'),
  ('101002', '1027', '佐藤花子'),
  ('101002', '1030', '中1'),
  ('101002', '1017', '正の数と負の数'),
  ('101002', '1018', '正の数と負の数'),
  ('101002', '1019', '絶対値'),
  ('101003', '1001', '数学'),
  ('101003', '1003', '中学校'),
  ('101003', '1004', '2022'),
  ('101003', '1005', '教科書'),
  ('101003', '1006', '2年'),
  ('101003', '1007', '015'),
  ('101003', '1008', '章末問題'),
  ('101003', '1010', '3'),
  ('101003', '1011', '中2数学'),
  ('101003', '1012', '不可'),
  ('101003', '1016', '計算'),
  ('101003', '1021', '多項式 次数'),
  ('101003', '1022', '発展'),
  ('101003', '1025', '鈴木一郎'),
  ('101003', '1026', '転載不可'),
  ('101003', '1027', '佐藤花子'),
  ('101003', '1028', '田中次郎'),
  ('101003', '1030', '中2'),
  ('101003', '1017', '式の計算'),
  ('101003', '1018', '式の計算'),
  ('101003', '1019', '単項式と多項式'),
  ('201001', '1001', '数学'),
  ('201001', '1003', '中学校'),
  ('201001', '1004', '2023'),
  ('201001', '1005', '教科書'),
  ('201001', '1006', '1年'),
  ('201001', '1007', '030'),
  ('201001', '1008', '練習問題'),
  ('201001', '1010', '1'),
  ('201001', '1011', '中1数学'),
  ('201001', '1012', '可'),
  ('201001', '1016', '計算'),
  ('201001', '1021', '文字式'),
  ('201001', '1022', '基本'),
  ('201001', '1030', '中1'),
  ('201001', '1017', '文字と式'),
  ('201001', '1018', '文字式'),
  ('201001', '1019', '文字式の表し方');
UPDATE property_values SET created = (SELECT created FROM questions WHERE id = question_id), modified = (SELECT modified FROM questions WHERE id = question_id);

-- GridTbl rows from the questions and their property values.
INSERT INTO GridTbl (id, title, category_code, my_flg, filename, created, modified, K1001, K1002, K1003, K1004, K1005, K1006, K1007, K1008, K1010, K1011, K1012, K1016, K1017, K1018, K1019, K1021, K1022, K1025, K1026, K1027, K1028, K1030, K1031)
SELECT q.id, q.title, q.category_code, q.my_flg, q.filename, q.created, q.modified,
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1001'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1002'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1003'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1004'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1005'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1006'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1007'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1008'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1010'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1011'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1012'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1016'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1017'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1018'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1019'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1021'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1022'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1025'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1026'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1027'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1028'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1030'),
  (SELECT group_concat(value, '|') FROM property_values v WHERE v.question_id = q.id AND v.type_id = '1031')
FROM questions q;

INSERT INTO prints (id, title, directory_code, category_code, template_id, name_id, name_col_id, name_ans_id, my_flg, created, modified, filename) VALUES
  ('101001', '正負の数 小テスト', 'default', '01', '1001', '1001', '1000', '1001', '収録データ', '2021-04-10 10:00:00', '2021-04-10 10:00:00', '正負の数 小テスト_20210410-100000.docx');
INSERT INTO print_list (print_id, question_id, sort_no) VALUES ('101001', '101001', 1), ('101001', '101002', 2);
INSERT INTO p_templates (id, title, filename) VALUES ('1001', 'プリント書式1', 'プリント書式1.docx');
INSERT INTO p_names (id, title, filename) VALUES ('1001', '名前欄1', '名前欄1.docx');
