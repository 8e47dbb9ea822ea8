update lddc_policies set test_case = null where test_case is not null
