select list_name, position, value, name from lddc_list_item order by list_name, position
