/*
 * Value lists a filter column can use; the member's ToString text is matched against list names in
 * HList.Collection to fetch its items.
 */
namespace LDDC.Enums
{
    public enum List
    {
        AKLevel,
        AssistanceType,
        BeneficiaryType,
        CoverState,
        DistributionGroup,
        EntityStatus,
        InsuredHeads,
        Language,
        PaymentDay,
        PaymentFrequency,
        PaymentMethod,
        PolicyStatus,
        PolicyType,
        Process,
        Product,
        SourceCreation,
        TariffCode,
        TaxSystemType,
        YesNo
    }
}
