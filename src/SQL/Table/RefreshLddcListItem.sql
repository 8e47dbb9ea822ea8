merge into lddc_list_item li
using (
    select 'AKLevel' as list_name, 1 as position, '1' as value, 'Level A' as name from dual
    union all select 'AKLevel', 2, '2', 'Level B' from dual
    union all select 'AssistanceType', 1, '1', 'Basic' from dual
    union all select 'AssistanceType', 2, '2', 'Extended' from dual
    union all select 'BeneficiaryType', 1, '1', 'Spouse' from dual
    union all select 'BeneficiaryType', 2, '2', 'Children' from dual
    union all select 'BeneficiaryType', 3, '3', 'Other' from dual
    union all select 'CoverState', 1, '10', 'Active' from dual
    union all select 'CoverState', 2, '20', 'Suspended' from dual
    union all select 'CoverState', 3, '30', 'Ended' from dual
    union all select 'DistributionGroup', 1, '1', 'Agents' from dual
    union all select 'DistributionGroup', 2, '2', 'Brokers' from dual
    union all select 'DistributionGroup', 3, '3', 'Bank' from dual
    union all select 'EntityStatus', 1, '1', 'Active' from dual
    union all select 'EntityStatus', 2, '2', 'Inactive' from dual
    union all select 'InsuredHeads', 1, '1', 'One head' from dual
    union all select 'InsuredHeads', 2, '2', 'Two heads' from dual
    union all select 'Language', 1, '1', 'Dutch' from dual
    union all select 'Language', 2, '2', 'French' from dual
    union all select 'Language', 3, '3', 'German' from dual
    union all select 'PaymentDay', 1, '1', 'Day 1' from dual
    union all select 'PaymentDay', 2, '5', 'Day 5' from dual
    union all select 'PaymentDay', 3, '15', 'Day 15' from dual
    union all select 'PaymentDay', 4, '25', 'Day 25' from dual
    union all select 'PaymentFrequency', 1, '1', 'Monthly' from dual
    union all select 'PaymentFrequency', 2, '2', 'Quarterly' from dual
    union all select 'PaymentFrequency', 3, '3', 'Yearly' from dual
    union all select 'PaymentMethod', 1, '1', 'Direct debit' from dual
    union all select 'PaymentMethod', 2, '2', 'Transfer' from dual
    union all select 'PolicyStatus', 1, '10', 'In force' from dual
    union all select 'PolicyStatus', 2, '20', 'Lapsed' from dual
    union all select 'PolicyStatus', 3, '30', 'Surrendered' from dual
    union all select 'PolicyType', 1, '1', 'Individual' from dual
    union all select 'PolicyType', 2, '2', 'Group' from dual
    union all select 'Process', 1, '1', 'Indexation' from dual
    union all select 'Process', 2, '2', 'Surrender' from dual
    union all select 'Process', 3, '3', 'Death claim' from dual
    union all select 'Product', 1, '100100', 'Life Classic' from dual
    union all select 'Product', 2, '100200', 'Pension Plan' from dual
    union all select 'Product', 3, '100300', 'Savings Plus' from dual
    union all select 'SourceCreation', 1, '1', 'New business' from dual
    union all select 'SourceCreation', 2, '2', 'Conversion' from dual
    union all select 'TariffCode', 1, '1001', 'Tariff 2001' from dual
    union all select 'TariffCode', 2, '1002', 'Tariff 2013' from dual
    union all select 'TariffCode', 3, '1003', 'Tariff 2020' from dual
    union all select 'TaxSystemType', 1, '1', 'Pension savings' from dual
    union all select 'TaxSystemType', 2, '2', 'Long-term savings' from dual
    union all select 'YesNo', 1, '0', 'No' from dual
    union all select 'YesNo', 2, '1', 'Yes' from dual
) src
on (li.list_name = src.list_name and li.value = src.value)
when matched then update set position = src.position, name = src.name
when not matched then insert (list_name, position, value, name)
    values (src.list_name, src.position, src.value, src.name)
