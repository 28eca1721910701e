/*
 * Once per in-game day, this gives every town a chance to gain single pieces of high-tier gear in
 * its stock. RegisterEvents hooks DoExtendedProduction onto the campaign's after-daily-tick event.
 * That method walks all settlements and skips non-towns. For each town it rolls a per-item chance
 * through RandomChance, first over a culture-specific list of item ids and then over a shared
 * list, and hands each winning id to ProduceItem. ProduceItem checks the roster through
 * DoesItemExist and adds one unit only when the item has no entry there. The only state the rolls
 * share is one Random instance, and nothing is saved between sessions.
 */
using System;
using System.Linq;
using TaleWorlds.CampaignSystem;
using TaleWorlds.Core;
using TaleWorlds.ObjectSystem;

namespace ExtendedProduction
{
    /// <summary>
    /// Campaign behavior with no persistent data; its single field is the random generator used by
    /// every roll.
    /// </summary>
    class ExtendedProductionBaseBehavior : CampaignBehaviorBase
    {
        /// <summary>
        /// Subscribes the daily pass once the behavior is registered with the campaign. The
        /// listener is non-serialized, so the subscription is not written into saves and is made
        /// again each time this method runs.
        /// </summary>
        public override void RegisterEvents()
        {
            CampaignEvents.AfterDailyTickEvent.AddNonSerializedListener(this, new Action(this.DoExtendedProduction));
        }

        /// <summary>
        /// Walks every settlement once per day. For a town, each item id in its culture's list and
        /// then in the shared list gets its own independent roll, so several, one or none can
        /// succeed on the same day. Every success goes to ProduceItem, which may still add nothing
        /// if the item is already present.
        /// </summary>
        private void DoExtendedProduction()
        {
            // Percent chance per item per day, passed unchanged to RandomChance: 10 means about
            // one roll in ten succeeds. Raising it raises every list's odds at once, since all
            // rolls below use this one value.
            int chance = 10;
            // Each town's rolls are independent of every other town's, so the order of
            // Settlement.All only decides which town draws which numbers from the shared
            // generator.
            foreach (Settlement settlement in Settlement.All)
            {


                // Only towns are stocked; every other settlement gets no rolls at all.
                if (settlement.IsTown == true)
                {

                    // The culture code is read once per town and compared against six cultures
                    // below. The checks are separate ifs rather than an else-if chain, but one
                    // code can equal only one value, so at most one culture block runs. A town
                    // whose culture matches none of the six still gets the shared rolls at the
                    // end.
                    CultureCode settlementCultureCode = settlement.Culture.GetCultureCode();

                    // Aserai towns roll 17 items, so at 10 percent each they average about 1.7
                    // successful rolls a day.
                    if (settlementCultureCode == CultureCode.Aserai)
                    {
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "aserai_lord_helmet_a");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "southern_noble_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "southern_lord_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "desert_scale_shoulders");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "aserai_robe_c_chain");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "aserai_archer_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "desert_robe_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "desert_lamellar");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "desert_scale_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "stitched_leather_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "half_mail_and_plate_barding");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "mail_and_plate_barding");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "southern_broad_2hsword_t4");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "aserai_2haxe_3_t5");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "eastern_javelin_3_t4");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "longbow_recurve_desert_bow");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "nomad_bow");

                    }


                    // Battanian towns roll 22 items, about 2.2 successful rolls a day on average.
                    if (settlementCultureCode == CultureCode.Battania)
                    {
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battanian_crowned_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battanian_noble_helmet_with_feather");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battanian_plated_noble_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "rough_bearskin");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "bearskin");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_warlord_pauldrons");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "kilt_over_plated_leather");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_woodland_chainmail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "ranger_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_mercenary_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_noble_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_warlord_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_warlord_bracers");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "rough_tied_bracers");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_warlord_boots");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_horse_harness_scaled");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_polearm_1_t5");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_2hsword_4_t4");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_sword_5_t5");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_2hsword_5_t5");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "battania_large_shield_b");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "northern_javelin_2_t3");
                    }

                    // Imperial towns roll 28 items, about 2.8 successful rolls a day on average.
                    if (settlementCultureCode == CultureCode.Empire)
                    {
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "heavy_nasalhelm_over_imperial_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "leatherlame_feathered_spangenhelm_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "ironlame_feathered_spangenhelm_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "empire_lord_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "empire_guarded_lord_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "empire_jewelled_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "empire_helmet_with_metal_strips");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "pauldron_cape_a");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "studded_imperial_neckguard");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "imperial_studded_strip_shoulders");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "imperial_lamellar_shoulders");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "imperial_mail_over_stripped_leather");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "empire_horseman_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "imperial_mail_over_leather");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "imperial_mail_vest");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "imperial_scale_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "lamellar_with_scale_skirt");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "legionary_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "imperial_lamellar");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "plated_strip_gauntlets");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "decorated_imperial_gauntlets");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "lamellar_plate_gauntlets");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "plated_strip_boots");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "decorated_imperial_boots");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "lamellar_plate_boots");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "half_scale_barding");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "imperial_scale_barding");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "crossbow_d");
                    }

                    // Khuzait towns roll 18 items, about 1.8 successful rolls a day on average.
                    if (settlementCultureCode == CultureCode.Khuzait)
                    {
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "spiked_helmet_with_facemask");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "eastern_vendel_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "khuzait_noble_helmet_with_fur");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "khuzait_noble_helmet_with_neckguard");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "eastern_studded_shoulders");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "brass_lamellar_shoulder");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "lamellar_shoulders");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "eastern_lamellar_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "brass_lamellar_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "eastern_plated_leather");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "eastern_plated_leather_vambraces");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "studded_steppe_barding");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "steel_round_shield");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "eastern_javelin_2_t3");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "steppe_war_bow");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "heavy_steppe_arrows");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "composite_steppe_bow");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "eastern_javelin_1_t2");

                    }

                    // Sturgian towns roll 33 items, the longest list. The chance that none of them
                    // succeeds on a given day is 0.9 to the power 33, about 3 percent.
                    if (settlementCultureCode == CultureCode.Sturgia)
                    {
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "imperial_goggled_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "decorated_goggled_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "closed_goggled_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "goggled_helmet_over_full_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "lendman_helmet_over_full_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "northern_warlord_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgian_lord_helmet_a");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgian_lord_helmet_b");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgian_lord_helmet_c");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "lendman_helmet_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgian_helmet_closed");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgian_helmet_b_close");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "mail_shoulders");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "brass_scale_shoulders");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "brass_lamellar_shoulder_white");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgia_cavalry_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "decorated_nordic_hauberk");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "nordic_sloven_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "nordic_hauberk");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "northern_coat_of_plates");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgian_fortified_armor");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "northern_brass_lamellar_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgian_lamellar_fortified");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgian_chainmale_longsleeve");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "northern_brass_bracers");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "northern_plated_gloves");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "mail_chausses");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "strapped_mail_chausses");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "northern_plated_boots");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgia_polearm_1_t5");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "sturgia_2haxe_2_t5");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "heavy_round_shield");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "northern_javelin_3_t4");
                    }

                    // Vlandian towns roll 30 items, about 3 successful rolls a day on average.
                    if (settlementCultureCode == CultureCode.Vlandia)
                    {
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "full_helm_over_arming_coif");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "visored_helmet_over_mail_coif");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "full_helm_over_mail_coif");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "full_helm_over_laced_coif");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "full_helm_over_cloth_headwrap");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "full_helm_over_padded_cap");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "full_helm_over_padded_cloth");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "western_crowned_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "western_plated_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "western_crowned_plated_helmet");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "hauberk");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "white_coat_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "red_coat_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "mail_shirt");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "plated_leather_coat");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "coat_of_plates_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "banded_leather_over_mail");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "mail_mitten");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "reinforced_mail_mitten");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "lordly_mail_mitten");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "mail_cavalier_boots");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "halfchain_barding");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "chain_barding");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "vlandia_2hsword_1_t5");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "vlandia_2hsword_2_t5");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "western_javelin_3_t4");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "western_javelin_2_t3");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "woodland_longbow");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "lowland_yew_bow");
                        if (RandomChance(chance)) ProduceItem(settlement.Town, "woodland_yew_bow");
                    }

                    // The shared list of nine items is rolled for every town after its culture
                    // block, whatever the culture. The chance that none of the nine succeeds on a
                    // day is 0.9 to the power 9, about 39 percent, so a town averages 0.9 shared
                    // successes a day.
                    if (RandomChance(chance)) ProduceItem(settlement.Town, "ridged_2hsword_t4");
                    if (RandomChance(chance)) ProduceItem(settlement.Town, "heavy_heater_shield");
                    if (RandomChance(chance)) ProduceItem(settlement.Town, "tall_heater_shield");
                    if (RandomChance(chance)) ProduceItem(settlement.Town, "chivalric_kite_shield");
                    if (RandomChance(chance)) ProduceItem(settlement.Town, "generic_javelin_1_t3");
                    if (RandomChance(chance)) ProduceItem(settlement.Town, "noble_long_bow");
                    if (RandomChance(chance)) ProduceItem(settlement.Town, "noble_bow");
                    if (RandomChance(chance)) ProduceItem(settlement.Town, "crossbow_f");
                    if (RandomChance(chance)) ProduceItem(settlement.Town, "crossbow_g");
                }
            }

        }

        /// <summary>
        /// One generator serves every roll in every town. It is created with the behavior and not
        /// stored through SyncData, so a loaded game starts a fresh sequence.
        /// </summary>
        Random rnd = new Random();

        /// <summary>
        /// Returns true with probability chance/100. rnd.Next(100) yields 0 to 99, and values below
        /// chance succeed: with chance 10, the ten values 0 through 9 return true and the other
        /// ninety return false. A chance of 0 or less never succeeds, and 100 or more always does.
        /// </summary>
        private bool RandomChance(int chance)
        {
            int number = rnd.Next(100);
            if (number < chance)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reports whether the roster already holds an entry for the item. It resolves the string
        /// id to an ItemObject through the object manager and asks the ItemRoster reached through
        /// town.Owner for that item's index. A found entry counts as present however many units it
        /// holds.
        /// </summary>
        private bool DoesItemExist(Town town, string itemID)
        {
            // The roster reached through town.Owner is the same one ProduceItem adds to, so the
            // check and the add look at one stock. FindIndexOfItem gives -1 when the item has no
            // entry, which is the only value treated as absent.
            int index = town.Owner.ItemRoster.FindIndexOfItem(MBObjectManager.Instance.GetObject<ItemObject>(itemID));

            if (index == -1)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Adds exactly one unit of the item, and only when DoesItemExist finds no entry for it.
        /// This code never raises stock beyond what is there: a town holding 5 of an item gets
        /// nothing, and one with no entry gets 1. The id is resolved twice, once inside
        /// DoesItemExist and once for AddToCounts.
        /// </summary>
        private void ProduceItem(Town town, string itemID)
        {
            if(DoesItemExist(town, itemID) == false)
                town.Owner.ItemRoster.AddToCounts(MBObjectManager.Instance.GetObject<ItemObject>(itemID), 1);
        }

        /// <summary>
        /// Nothing is written to or read from saves, so the behavior carries no state across save
        /// and load. It is driven only by the subscription made in RegisterEvents.
        /// </summary>
        public override void SyncData(IDataStore dataStore) { }
    }
}
