-- Stand-in for the insurer's export dump: a few policies, their insured persons and the date of
-- the export, in the tables that LDDC's SQL.Fields scripts and GetExportDumpDate.sql read.
create table export_info (export_date date);
insert into export_info values (date '2026-11-30');

create table policy (
    entity_id numeric(10,0) primary key,
    version_id numeric(10,0) not null unique,
    period_entity_id numeric(5,0),
    policy_number varchar(12) not null,
    sepa_reference varchar(20),
    product numeric(6,0),
    tariff_code numeric(4,0),
    source_creation numeric(1,0),
    entity_status numeric(1,0),
    distribution_group numeric(1,0),
    policy_type numeric(1,0),
    policy_status numeric(2,0),
    tax_system_type numeric(1,0),
    language numeric(1,0),
    payment_method numeric(1,0),
    payment_frequency numeric(1,0),
    payment_day numeric(2,0),
    insured_heads numeric(1,0),
    running_files varchar(100),
    hr_month_indexation numeric(2,0),
    total_premiums numeric(9,2),
    account_balance numeric(9,2),
    holder_birth_date date
);
insert into policy values
    (1001, 5001, 1, 'P0000001', 'SEPA-0001', 100100, 1001, 1, 1, 1, 1, 10, 1, 1, 1, 1, 5, 1, '1|3', 1, 1200.50, 5000.00, date '1960-03-12'),
    (1002, 5002, 1, 'P0000002', 'SEPA-0002', 100200, 1002, 2, 1, 2, 2, 10, 2, 2, 2, 3, 15, 2, '2', 4, 800.00, 12000.00, date '1972-07-01'),
    (1003, 5003, 1, 'P0000003', NULL, 100100, 1001, 1, 1, 3, 1, 10, 1, 1, 1, 1, 1, 1, NULL, 1, 300.00, 900.00, date '1985-11-23'),
    (1004, 5004, 2, 'P0000004', 'SEPA-0004', 100300, 1003, 1, 2, 1, 2, 30, 2, 3, 1, 2, 25, 2, '1|2|3', 7, 2500.00, 30000.00, date '1958-01-30'),
    (1005, 5005, 1, 'P0000005', 'SEPA-0005', 100200, 1002, 2, 1, 2, 1, 20, 1, 2, 2, 3, 5, 1, '3', 10, 640.25, 2100.00, date '1990-05-05'),
    (1006, 5006, 1, 'P0000006', NULL, 100100, 1001, 1, 1, 1, 1, 10, 1, 1, 1, 1, 15, 1, NULL, 1, 1500.00, 7300.00, date '1966-09-17');

create table insured_person (
    policy_entity_id numeric(10,0) not null references policy,
    role varchar(3) not null,
    birth_date date,
    effect_date date,
    cover_state numeric(2,0),
    total_capital numeric(9,2),
    pay_premiums numeric(1,0),
    is_dead numeric(1,0)
);
insert into insured_person values
    (1001, 'INS', date '1960-03-12', date '2001-01-01', 10, 25000.00, 1, 0),
    (1002, 'INS', date '1972-07-01', date '2010-06-01', 10, 40000.00, 1, 0),
    (1002, 'SND', date '1975-02-14', date '2010-06-01', 10, 40000.00, 0, 0),
    (1003, 'INS', date '1985-11-23', date '2015-03-01', 20, 10000.00, 1, 0),
    (1004, 'INS', date '1958-01-30', date '1995-09-01', 30, 60000.00, 0, 1),
    (1004, 'SND', date '1961-04-04', date '1995-09-01', 10, 30000.00, 0, 0),
    (1005, 'INS', date '1990-05-05', date '2018-02-01', 10, 15000.00, 1, 0),
    (1006, 'INS', date '1966-09-17', date '2003-12-01', 10, 35000.00, 1, 0);
