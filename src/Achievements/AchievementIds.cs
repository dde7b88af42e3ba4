namespace Achievements
{
    /// <summary>
    /// One value per achievement, numbered 0 to 37 in the order AchievementsManager sets them up.
    /// The twenty business tycoons run in business order, so Businesses_First plus a business id
    /// gives that business's achievement.
    /// </summary>
    public enum AchievementIds
    {
        Tap_Achievements,
        Businesses_Net_Worth,
        Piano_Player,
        Businessman,
        Town_Marshal,
        Great_Founder,
        Great_Family,
        Cards_Collected,
        Unique_Cards_Collected,
        Great_Leader,
        Mayor,
        Facebook,
        Belritia_Like,
        Always_Here,
        Perfectionist,
        Collateral_Damage_Specialist,
        Treasury_Manager,
        Advertising,
        Business_0_Tycoon,
        Business_1_Tycoon,
        Business_2_Tycoon,
        Business_3_Tycoon,
        Business_4_Tycoon,
        Business_5_Tycoon,
        Business_6_Tycoon,
        Business_7_Tycoon,
        Business_8_Tycoon,
        Business_9_Tycoon,
        Business_10_Tycoon,
        Business_11_Tycoon,
        Business_12_Tycoon,
        Business_13_Tycoon,
        Business_14_Tycoon,
        Business_15_Tycoon,
        Business_16_Tycoon,
        Business_17_Tycoon,
        Business_18_Tycoon,
        Business_19_Tycoon,
        Businesses_First = Business_0_Tycoon
    }
}
