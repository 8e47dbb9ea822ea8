select export_date from export_info
