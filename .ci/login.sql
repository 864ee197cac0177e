-- The login the programs and the tests use (README: "The database").
CREATE USER IF NOT EXISTS 'skyline'@'127.0.0.1' IDENTIFIED BY 'skyline';
CREATE USER IF NOT EXISTS 'skyline'@'localhost' IDENTIFIED BY 'skyline';
GRANT ALL ON *.* TO 'skyline'@'127.0.0.1' WITH GRANT OPTION;
GRANT ALL ON *.* TO 'skyline'@'localhost' WITH GRANT OPTION;
