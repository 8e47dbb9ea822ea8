update lddc_policies lp set (snd_birth_date, snd_effect_date, snd_cover_state, snd_total_capital,
    snd_pay_premiums, snd_is_dead, snd_exists) = (
    select ip.birth_date, ip.effect_date, ip.cover_state, ip.total_capital, ip.pay_premiums, ip.is_dead, 1
    from insured_person ip
    where ip.policy_entity_id = lp.entity_id and ip.role = 'SND')
