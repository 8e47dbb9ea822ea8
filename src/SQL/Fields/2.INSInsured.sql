update lddc_policies lp set (ins_birth_date, ins_effect_date, ins_cover_state, ins_total_capital,
    ins_pay_premiums, ins_is_dead, ins_exists) = (
    select ip.birth_date, ip.effect_date, ip.cover_state, ip.total_capital, ip.pay_premiums, ip.is_dead, 1
    from insured_person ip
    where ip.policy_entity_id = lp.entity_id and ip.role = 'INS')
