-- The one database of the program: card tables and forest/tree/node tables.
-- Run once when MyDataBase.Connect opens a file that does not exist yet.

-- ==== card tables ====

-- ==== forest / tree / node tables ====
