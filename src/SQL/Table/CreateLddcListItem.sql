create table lddc_list_item (
    list_name varchar2(30) not null,
    position number(4,0) not null,
    value varchar2(10) not null,
    name varchar2(100) not null,
    constraint pk_lddc_list_item primary key (list_name, value)
)
