create table lddc_policies_columns (
    name varchar2(100) not null,
    type varchar2(10) not null,
    column_name varchar2(30) not null,
    column_type varchar2(20) not null,
    position number(3,0) not null,
    list_name varchar2(30),
    is_filter number(1,0) not null,
    has_multiple_values number(1,0) not null,
    has_range number(1,0) not null
)
