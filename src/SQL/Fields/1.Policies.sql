insert into lddc_policies (entity_id, version_id, period_entity_id, name, sepa_reference, product, tariff_code,
    source_creation, entity_status, distribution_group, policy_type, policy_status, tax_system_type, language,
    payment_method, payment_frequency, payment_day, insured_heads, running_files, hr_month_indexation,
    total_premiums, account_balance, hol_birth_date)
select entity_id, version_id, period_entity_id, policy_number, sepa_reference, product, tariff_code,
    source_creation, entity_status, distribution_group, policy_type, policy_status, tax_system_type, language,
    payment_method, payment_frequency, payment_day, insured_heads, running_files, hr_month_indexation,
    total_premiums, account_balance, holder_birth_date
from policy
