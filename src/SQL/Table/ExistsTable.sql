select 1 from user_tables where table_name = upper(:name)
