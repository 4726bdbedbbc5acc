using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Keeps a player's match-time condition: SP and AP pools, match experience and TP, yellow and red
/// cards, equipped items and learned abilities, plus a PlayerStatusManager for status effects. Stat
/// lookups add the stored base stat, a level progression delta and a team stat modifier, then add
/// flat item bonuses; the weather variant also applies rain or tiredness penalties. The Naked
/// status turns off every item effect: bonuses, multipliers, granted abilities, item statuses and
/// protections. SP, AP and match experience are kept in range by clamping in their setters, while
/// TP and cards only ever add up.
/// </summary>
public class PlayerCondition {

    public int formationIndex;
    public bool isCaptain;

    /// <summary>
    /// Keyed by ability type, such as the entries in AbilityType.BaseAbilitiesIdList or "ability".
    /// AddItemAbility may add empty lists to it while abilities are being read.
    /// </summary>
    private Dictionary<string, List<UserPlayerAbility>> learnedAbilities;
    public bool hasBeenSubstituted;

    public PlayerCondition(PlayerConfig playerConfig, PlayerConditionData playerConditionData, Dictionary<string, List<UserPlayerAbility>> learnedAbilities, bool isUserOwned) {
        this.playerConfig = playerConfig;
        this.playerConditionData = playerConditionData;
        this.learnedAbilities = learnedAbilities;
        if (isUserOwned) {
            // Equipment for user-owned players is loaded from the item store before any stat is
            // read; other players keep null slots until UpdateEquippedItems is called.
            UpdateUserEquippedItems();
        }

        statusManager = new PlayerStatusManager();
        statusManager.Init();

        //Retrieve Max Params
        SP = RetrieveMaxSP(0, GameConfig.MaxLevel, 1);
        AP = RetrieveMaxAP(0, GameConfig.MaxLevel, 1);
    }

    public PlayerConfig playerConfig { get; private set; }
    public PlayerConditionData playerConditionData { get; private set; }
    public int SP { get; private set; }
    public int AP { get; private set; }
    public int matchExp { get; private set; }
    public int matchTp { get; private set; }
    public ItemData equippedBoots { get; private set; }
    public ItemData equippedGloves { get; private set; }
    public ItemData equippedAccessory { get; private set; }
    public int numCards { get; private set; }
    public PlayerStatusManager statusManager { get; private set; }

    /// <summary>
    /// Room left before the experience cap. For example, with a cap of 1000 and stored Exp 950 this
    /// gives 50, and Exp above the cap gives 0. The value goes through playerConfig.playerCondition
    /// rather than this object directly.
    /// </summary>
    public int MaxExp { get { return Mathf.Clamp(GameConfig.MaxExp - playerConfig.playerCondition.playerConditionData.Exp, 0, GameConfig.MaxExp); } }

    //params

    public int RetrieveParam(string paramId, int teamLevel, int maxLevel, float statModifier) {
        // The base part is scaled by the modifier; the item bonus is added after scaling, so it is
        // never multiplied.
        int baseParam = RetrieveParamNoBonus(paramId, teamLevel, maxLevel, statModifier);
        int bonusParam = RetrieveParamBonus(paramId);

        return baseParam + bonusParam;
    }

    /// <summary>
    /// During a rainy match, pass and shoot without rain protection are scaled by
    /// GameConfig.RainStatModifier. That path sets bypassWeatherBonusCheck and skips the tired
    /// penalty, so the two penalties never stack on one stat.
    /// </summary>
    public int RetrieveWeatherParam(string paramId, int teamLevel, int maxLevel, float statModifier, bool isTired) {
        bool bypassWeatherBonusCheck = false;

        int param = RetrieveParam(paramId, teamLevel, maxLevel, statModifier);

        // With no current match there is no weather, and only tiredness can lower the value.
        if (MatchManager.instance.currentMatch != null &&
            MatchManager.instance.currentMatch.matchConfig.weather == Weather.Rainy) {

            if (paramId == "pass" || paramId == "shoot") {
                if (!playerConfig.playerCondition.HasWeatherProtection(ItemProtectionId.rainProtection)) {
                    bypassWeatherBonusCheck = true;
                    // Floors after scaling, so any fractional part is lost before any further
                    // step.
                    param = Mathf.FloorToInt(param * GameConfig.RainStatModifier);
                }
            }
        }
        if (!bypassWeatherBonusCheck) {
            if (isTired) {
                param = Mathf.FloorToInt(param * GameConfig.TiredModifier);

            }
        }

        return param;
    }

    private int RetrieveParamNoBonus(string paramId, int teamLevel, int maxLevel, float statModifier) {
        int lvl = playerConditionData.RetrieveLevel(teamLevel, maxLevel);
        // Level comes from the team level and maximum level, and the progression delta for that
        // level is added to the stored base stat.
        int param = playerConditionData.stats[paramId] + playerConditionData.RetrieveDeltaProgressionParameter(lvl, paramId);

        // The cast truncates toward zero. For example, base 40 plus delta 10 gives 50, and 50 ×
        // 1.15 = 57.5 becomes 57.
        return (int)(param * statModifier);
    }

    /// <summary>
    /// Picks the colour a stat is shown in. Tiredness or an unprotected rain penalty shows as
    /// negative even when items give a positive bonus, because those checks come first. Tiredness
    /// is read from the status manager here, not from a caller's flag.
    /// </summary>
    public Color RetrieveParamColour(string paramId) {
        int paramBonus = RetrieveParamBonus(paramId);

        bool isRaining = false;
        bool isImmuneToRain = HasWeatherProtection(ItemProtectionId.rainProtection);
        bool paramIsAffectedByRain = paramId == "pass" || paramId == "shoot";
        bool isTired = statusManager.HasStatus(StatusEffect.Tired);

        if (MatchManager.instance.currentMatch != null) {
            isRaining = MatchManager.instance.currentMatch.matchConfig.weather == Weather.Rainy;
        }

        if (isTired || (isRaining && !isImmuneToRain && paramIsAffectedByRain)) {
            return ColorPalette.StatNegativeBonusColor;

        } else if (paramBonus > 0) {
            return ColorPalette.StatPositiveBonusColor;

        } else if (paramBonus < 0) {
            return ColorPalette.StatNegativeBonusColor;

        } else {
            return Color.white;
        }
    }

    public void SetParamValue(string paramId, int value) {
        playerConditionData.stats[paramId] = value;
    }

    public int RetrieveParamBonus(string paramId) {
        int bonus = 0;

        // Naked drops all three slots' bonuses at once, so the total is 0.
        if (!statusManager.HasStatus(StatusEffect.Naked)) {
            bonus += RetrieveItemParamBonus(equippedBoots, paramId);
            bonus += RetrieveItemParamBonus(equippedAccessory, paramId);
            bonus += RetrieveItemParamBonus(equippedGloves, paramId);

        }

        return bonus;
    }

    private int RetrieveItemParamBonus(ItemData itemData, string paramId) {
        // Only items with the stat action count, and the stat name in value1 matches without
        // regard to case. For example, boots with value1 "Shoot" and value2 "5" add 5 to "shoot".
        // value2 must parse as an integer, or int.Parse throws.
        if (itemData != null && itemData.action == ItemActionId.stat && itemData.value1.ToLower() == paramId.ToLower()) {
            return int.Parse(itemData.value2);
        }

        return 0;
    }

    //mods

    public float RetrieveItemMod(string modType) {
        float mod = 1;

        if (!statusManager.HasStatus(StatusEffect.Naked)) {
            mod *= RetrieveItemMod(equippedBoots, modType);
            mod *= RetrieveItemMod(equippedAccessory, modType);
        }

        return mod;
    }

    private float RetrieveItemMod(ItemData itemData, string modType) {
        if (itemData != null && itemData.action == ItemActionId.mod && itemData.value1 == modType) {
            // Parsed with the invariant culture and only a decimal point allowed, so "1.25" works
            // but a sign or surrounding spaces make float.Parse throw. Unlike stat bonuses,
            // modType must match value1 exactly, including case.
            return float.Parse(itemData.value2, System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture);
        }

        return 1f;
    }

    /// <summary>
    /// Each item goes to its type's slot, and a later item of the same type overwrites an earlier
    /// one. Slots whose type is missing from the list keep their old item, and other item types are
    /// ignored.
    /// </summary>
    public void UpdateEquippedItems(List<string> equippedItemList) {
        for (int i = 0; i < equippedItemList.Count; i++) {
            string itemId = equippedItemList[i];

            ItemData itemData = ItemDatabase.RetrieveItemData(itemId);
            if (itemData.type == ItemTypeId.boots) {
                equippedBoots = itemData;

            } else if (itemData.type == ItemTypeId.gloves) {
                equippedGloves = itemData;

            } else if (itemData.type == ItemTypeId.accessories) {
                equippedAccessory = itemData;

            }
        }
    }

    public  void UpdateUserEquippedItems() {
        // Reads the equipped item for each slot from the store under the current save id; each
        // slot is replaced with whatever the store returns.
        equippedBoots = ItemStore.RetrieveEquippedItem(GameConfig.gameSaveId, playerConfig.id, ItemTypeId.boots);
        equippedGloves = ItemStore.RetrieveEquippedItem(GameConfig.gameSaveId, playerConfig.id, ItemTypeId.gloves);
        equippedAccessory = ItemStore.RetrieveEquippedItem(GameConfig.gameSaveId, playerConfig.id, ItemTypeId.accessories);
    }

    //parameters

    public void UpdateSP(TeamConfig teamConfig, int deltaValue) {
        int newValue = SP + deltaValue;
        SetSP(teamConfig, newValue);

    }

    public void SetSP(TeamConfig teamConfig, int value) {
        // Clamps to 0 through the maximum SP at the given team level. For example, SP 30 with a
        // change of −50 ends at 0.
        SP = Mathf.Clamp(value, 0, RetrieveMaxSP(teamConfig.level, teamConfig.maxLevel, teamConfig.statModifier));
    }

    public void UpdateAP(TeamConfig teamConfig, int deltaValue) {
        int newValue = AP + deltaValue;
        SetAP(teamConfig, newValue);
    }

    public void SetAP(TeamConfig teamConfig, int value) {
        AP = Mathf.Clamp(value, 0, RetrieveMaxAP(teamConfig.level, teamConfig.maxLevel, teamConfig.statModifier));
    }

    public void SetLevelCap(TeamConfig teamConfig) {
        // Refills both pools to their maximum at the team's current level.
        SP = RetrieveMaxSP(teamConfig.level, teamConfig.maxLevel, teamConfig.statModifier);
        AP = RetrieveMaxAP(teamConfig.level, teamConfig.maxLevel, teamConfig.statModifier);
    }

    public void AddExp(TeamConfig teamConfig, int exp, int opponentTeamLevel) {
        int playerLevel = playerConditionData.RetrieveLevel(teamConfig.level, teamConfig.maxLevel);
        float levelMod = RetrieveLevelMod(playerLevel, opponentTeamLevel);

        // Floors after both multipliers. For example, 100 exp with no item multiplier, player
        // level 10 and opponent level 14 gives 100 × 1 × 2.0 = 200.
        int expGain = Mathf.FloorToInt(exp * RetrieveItemMod(ItemModType.exp) * levelMod);

        SetMatchExp(matchExp + expGain);
    }

    public void SetMatchExp(int exp) {
        // Caps the running match total at the room left under the stored experience, so gains past
        // the cap are dropped.
        matchExp = Mathf.Clamp(exp, 0, playerConfig.playerCondition.MaxExp);
    }

    private float RetrieveLevelMod(int playerLevel, int opponentTeamLevel) {
        // Each level the opponent has above the player adds 0.25. A weaker or equal opponent gives
        // 0 and so a multiplier of 1, and a gap of 7 or more reaches the 1.75 cap, giving 2.75.
        float mod = (opponentTeamLevel - playerLevel) * 0.25f;
        mod = Mathf.Clamp(mod, 0, 1.75f);
        return 1 + mod;
    }

    public void AddTp(int tp) {
        // Floored after the item multiplier; unlike experience, the TP total has no upper clamp.
        int tpDelta = Mathf.FloorToInt(tp * RetrieveItemMod(ItemModType.tp));
        matchTp += tpDelta;

        Debug.Log(playerConfig.ShortName + " received " + tpDelta + " TP.");
    }

    public int RetrieveMaxSP(int teamLevel, int maxLevel, float statModifier) {
        return RetrieveParam("maxSP", teamLevel, maxLevel, statModifier);
    }

    public int RetrieveMaxAP(int teamLevel, int maxLevel, float statModifier) {
        return RetrieveParam("maxAP", teamLevel, maxLevel, statModifier);
    }

    //abilities

    public void UpdateAbilityList(string gameSaveId) {
        learnedAbilities = UserDataStore.RetrieveUserPlayerAbilities(gameSaveId, playerConditionData.playerId);
    }

    public void AddAbility(string type, string id) {
        UserPlayerAbility ability = new UserPlayerAbility(playerConditionData.playerId, id, 0, 0);
        // The dictionary indexer throws KeyNotFoundException when no list exists yet for this
        // type.
        learnedAbilities[type].Add(ability);
    }

    //cards

    public void GiveCard(int numCards) {
        this.numCards += numCards;
    }

    // Items
    public bool HasItemStatus(StatusEffect statusEffect) {
        if (!statusManager.HasStatus(StatusEffect.Naked)) {
            if (equippedBoots != null && equippedBoots.HasStatus(statusEffect)) {
                return true;
            }

            if (equippedAccessory != null && equippedAccessory.HasStatus(statusEffect)) {
                return true;
            }
        }

        return false;
    }

    public bool HasItemStatusProtection(StatusEffect statusEffect) {
        if (!statusManager.HasStatus(StatusEffect.Naked)) {
            if (equippedBoots != null && equippedBoots.HasStatusProtection(statusEffect)) {
                return true;
            }

            if (equippedAccessory != null && equippedAccessory.HasStatusProtection(statusEffect)) {
                return true;
            }
        }

        return false;
    }

    //abilities

    public List<UserPlayerAbility> RetrieveAbilities(bool retrieveUserPlayerAbilities) {
        List<UserPlayerAbility> abilities = new List<UserPlayerAbility>();

        // Base types are gathered in list order and the general "ability" type last, so that is
        // the order of the result.
        for (int i = 0; i < AbilityType.BaseAbilitiesIdList.Count; i++) {
            string abilityType = AbilityType.BaseAbilitiesIdList[i];
            abilities.AddRange(RetrieveAbilities(abilityType, retrieveUserPlayerAbilities));
        }

        abilities.AddRange(RetrieveAbilities("ability", retrieveUserPlayerAbilities));

        return abilities;
    }

    public List<UserPlayerAbility> RetrieveAbilities(string abilityType, bool retrieveUserPlayerAbilities) {
        List<UserPlayerAbility> abilities = new List<UserPlayerAbility>();
        // Copies the learned entries into a new list, so adding item abilities below leaves the
        // stored lists unchanged.
        if (learnedAbilities.ContainsKey(abilityType)) {
            abilities.AddRange(learnedAbilities[abilityType]);
        }

        if (!statusManager.HasStatus(StatusEffect.Naked)) {
            // Slots are checked in the order boots, accessory, gloves, and their abilities follow
            // the learned ones.
            AddItemAbility(equippedBoots, abilityType, abilities, retrieveUserPlayerAbilities);
            AddItemAbility(equippedAccessory, abilityType, abilities, retrieveUserPlayerAbilities);
            AddItemAbility(equippedGloves, abilityType, abilities, retrieveUserPlayerAbilities);
        }

        return abilities;
    }

    public bool HasAbility(string abilityId, bool retrieveUserPlayerAbilities) {
        List<UserPlayerAbility> abilities = RetrieveAbilities(retrieveUserPlayerAbilities);

        return (abilities.Where(a => a.abilityId == abilityId).Count() > 0);
    }

    /// <summary>
    /// Appends through the abilities argument; the return value is always null. An item ability is
    /// added only if its type matches and the player hasn't learned it. The check is against
    /// learned abilities alone, so two items with the same ability each add an entry.
    /// </summary>
    private UserPlayerAbility AddItemAbility(ItemData itemData, string abilityType,
        List<UserPlayerAbility> abilities, bool retrieveUserPlayerAbilities) {

        if (itemData != null) {
            if (itemData.HasAbility) {
                AbilityData abilityData = AbilityDatabase.RetrieveAbilityData(itemData.value1);

                if (abilityData.type == abilityType) {
                    // Creates an empty list for a type seen for the first time, which changes
                    // learnedAbilities as a side effect of reading.
                    if (!learnedAbilities.ContainsKey(abilityType)) {
                        learnedAbilities.Add(abilityType, new List<UserPlayerAbility>());
                    }

                    UserPlayerAbility ability;
                    if (retrieveUserPlayerAbilities) {
                        ability = PlayerAbilityStore.RetrieveUserPlayerAbility(GameConfig.gameSaveId, playerConfig.id, abilityData.id);
                    }
                    else {
                        // Builds an entry from the database with both TP values set to the
                        // ability's tp, rather than loading the saved one from the store.
                        ability = new UserPlayerAbility(playerConfig.id, itemData.value1, abilityData.tp, abilityData.tp);
                    }

                    if (!learnedAbilities[abilityType].Select(ab => ab.abilityId).Contains(ability.abilityId)) {
                        abilities.Add(ability);
                    }
                }
            }

        }

        return null;
    }

    //status
    public bool HasYellowCard {
        get {
            // Cards only add up, so exactly one card is yellow and a second one turns it into red.
            return numCards == 1;
        }
    }

    public bool HasRedCard {
        get {
            return numCards >= 2;
        }
    }

    public bool HasWeatherProtection(string protectionId) {
        if (!statusManager.HasStatus(StatusEffect.Naked)) {
            // Unlike HasItemStatus and HasItemStatusProtection, which look only at boots and
            // accessory, weather protection also checks gloves.
            if (equippedBoots != null && equippedBoots.HasWeatherProtection(protectionId)) {
                return true;
            }

            if (equippedGloves != null && equippedGloves.HasWeatherProtection(protectionId)) {
                return true;
            }

            if (equippedAccessory != null && equippedAccessory.HasWeatherProtection(protectionId)) {
                return true;
            }
        }

        return false;
    }

    public bool HasBootsEquipped { get { return (equippedBoots != null); } }
    public bool HasAccessoryOrGlovesEquipped {
        get {
            // Goalkeepers count the gloves slot and outfield players the accessory slot.
            return playerConfig.isGK ? (equippedGloves != null) : (equippedAccessory != null);
        }
    }

    public bool IsSPUnderPercentage(Player player, float percentage) {
        // percentage is a fraction and the test is strict. For example, SP 30 of max 120 is 0.25,
        // which is under 0.3 but not under 0.25.
        return SP/(float)RetrieveMaxSP(player.team.teamConfig.level, player.team.teamConfig.maxLevel, player.team.teamConfig.statModifier) < percentage;
    }
}
