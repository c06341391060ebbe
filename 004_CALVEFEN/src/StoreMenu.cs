/*
 * Runs the shop page: it fills a bound grid from one category of the store data, shows the chosen
 * entry's details and price, and carries a purchase from a check window to the server. FillGoods
 * keeps m_goodsList aligned by index with the rows of the store context's Inventory, so
 * OnSelectionChange can map a selected row back to its goods. SelectItem sets m_currentItem and,
 * through EnableBuy and ChangeBuyingCount, the quantity, cost and BuyState that the buy steps
 * read. OnBtnBuy opens the check, SendBuyItem sends the request, and the reply lands in
 * OnConfirmBuy; several steps also advance the BUY_WEAPON guide.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CALVEFEN;
using EZData;
using UnityEngine;
using Random=UnityEngine.Random;

public class StoreMenu : MenuPage {
    /// <summary>
    /// The same store context object as m_viewModel.Context.storeMenu; the code uses both names for
    /// it.
    /// </summary>
    StoreContext m_internalUI;
    public UIWidget btnWidgetMinus;
    public UIWidget btnWidgetAdd;
    public UIWidget btnWidgetBuy;

    WarehouseMenu m_warehouseMenu;

    /// <summary>
    /// Goods of the current category in row order: entry i backs Inventory row i. Rows past its
    /// count are kept but hidden.
    /// </summary>
    List<IStoreGoods> m_goodsList;
    IStoreGoods m_currentItem;
    /// <summary>
    /// Quantity being bought. ChangeBuyingCount keeps it between 1 and 99, and EnableBuy(true)
    /// restarts it at 1.
    /// </summary>
    int m_buyingCount;

    public override void Initialize(ViewModel viewModel) {
        base.Initialize(viewModel);

        DefaultLastPage = viewModel.GetMenu<MainMenu>();
        m_warehouseMenu = viewModel.GetMenu<WarehouseMenu>();

        m_internalUI = viewModel.Context.storeMenu;
        // Row selection in the bound list drives OnSelectionChange, which maps the row index into
        // m_goodsList.
        viewModel.Context.storeMenu.Inventory.OnSelectionChange += OnSelectionChange;
    }

    public void Update() {
   
    }

    protected override void OnShow(bool show) {
        base.OnShow(show);
        if (show) {
          
            // Re-selecting the remembered item restores its detail and buy state from the last
            // visit. FillGoods below then selects the first row.
            if (m_currentItem != null) {
                SelectItem(m_currentItem);   
            }
           
            GameUIAPI.ShowWindow("Panel-Store", null);       //显示商店界面
            GameUIAPI.ShowWindow("Panel-Background", null, true);     //显示背景
            GameUIAPI.ShowWindow("Panel-playerinfo", null);    //显示玩家信息
            FillItems(Data.Weapons);     //填充武器列表信息
            m_internalUI.HideAll();      //隐藏所有UI
            m_internalUI.WeaponChecked = true;
            m_internalUI.OnBtnWeapons();
            // The BUY_WEAPON guide at step 1 or 2 is settled here outside the tutorial. If the
            // guide names an item type the player already holds, the guide moves on. If the player
            // lacks it, the guide jumps to step 3. With no item type (id 0 or less), it simply
            // moves on.
            if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 2) ||
                GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 1)) {
                if (!GameApp.Instance.InTutorial) {
                    int velocityTypeId = GuideComm.Instance.GuideItemId(GUIDE_FORCE_STEP.BUY_WEAPON, -1);
                    if (velocityTypeId > 0) {
                        ItemBase item = GameApp.Instance.Profile.Items.FindItemByTypeID(velocityTypeId);
                        if (item != null) {
                            GuideComm.Instance.ForceStepNext(GUIDE_FORCE_STEP.BUY_WEAPON);
                        }
                        else {
                            GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 3);
                        }
                    }
                    else {
                        GuideComm.Instance.ForceStepNext(GUIDE_FORCE_STEP.BUY_WEAPON);
                    }
                }
            }
        }
        else {
            GameUIAPI.ShowWindow("Panel-Store", null, false);
        }
    }


    /// <summary>
    /// Read from GameApp on each access, so the category buttons use the store data current at that
    /// moment.
    /// </summary>
    StoreData Data { get { return GameApp.Instance.StoreData; } }

    public void OnBtnWeapons() {
        FillItems(Data.Weapons);
    }

    public void OnBtnTurrets() {
        FillItems(Data.Turrets);
    }

    public void OnBtnProps() {
        FillItems(Data.Props);
    }

    public void OnBtnCards() {
        FillItems(Data.Cards);
    }

    public void OnBtnPackages() {
        FillItems(Data.Packages);
    }

    public void OnBtnBuy() {
        Localization localize = GameApp.Instance.LocalizationEx;

        // Both prices scale with the quantity: Money 100 at m_buyingCount 3 asks for 300.
        // m_currentItem must already be set by SelectItem.
        if (Profile.CanPay(m_currentItem.Money*m_buyingCount, m_currentItem.Coins*m_buyingCount)) {

            if (m_buyingCount == 1){
                m_viewModel.Context.storeMenu.ConfirmContent = string.Format(localize["StoreMenu.ConfirmBuy"], m_currentItem.LocName);
            }else{
                m_viewModel.Context.storeMenu.ConfirmContent = string.Format(localize["StoreMenu.ConfirmBuyN"], m_buyingCount, m_currentItem.LocName);
            }

            // When IsNeedCoinReplacePay holds, the check window also shows the coin amount from
            // GetReplacePayCoin. Both branches open the same window.
            if (Profile.IsNeedCoinReplacePay(m_currentItem.Money*m_buyingCount, m_currentItem.Coins*m_buyingCount))
            {

                GameUIAPI.ShowWindow("Panel-StoreBuyCheck", null, true);

                m_internalUI.ReplacePayCoin = Profile.GetReplacePayCoin(m_currentItem.Money * m_buyingCount, m_currentItem.Coins * m_buyingCount);

                m_internalUI.ReplacePayVisible = true;

            }
            else
            {

                GameUIAPI.ShowWindow("Panel-StoreBuyCheck", null, true);

                m_internalUI.ReplacePayVisible = false;

            }


            // A guide waiting at step 3 moves to step 4 once the check window is open.
            if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 3))
            {
                GuideComm.Instance.ForceStep(GUIDE_FORCE_STEP.BUY_WEAPON, 4);
            }

        }
        else {
           
            if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.BUY_WEAPON)) {
                GuideComm.Instance.ForceStepNext(GUIDE_FORCE_STEP.BUY_WEAPON);
            }

            GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true);

        }

        // Written on both branches, so the windows show the quantity currently chosen.
        m_viewModel.Context.storeMenu.BuyingCount = m_buyingCount;
    }

    /// <summary>
    /// Checks the price again with the current quantity before sending. The server reply arrives in
    /// OnConfirmBuy; a shortfall opens the not-enough window instead.
    /// </summary>
    public void SendBuyItem() {

        if (GuideComm.Instance.IsForceStep(GUIDE_FORCE_STEP.BUY_WEAPON))
        {
            GuideComm.Instance.ForceStepNext(GUIDE_FORCE_STEP.BUY_WEAPON);
        }

        if (Profile.CanPay(m_currentItem.Money * m_buyingCount, m_currentItem.Coins * m_buyingCount))
        {
            MsgItemInfo Rew = new MsgItemInfo();
            Rew.SendBuyItem(m_currentItem.TypeID, m_buyingCount, OnConfirmBuy);
        }
        else
        {
            GameUIAPI.ShowWindow("Panel-NotEnoughCoin", null, true);
        }
    }

    /// <summary>
    /// A failed purchase leaves the page unchanged.
    /// </summary>
    public void OnConfirmBuy(bool result) {
        if (!result) {
            return;
        }

        Singleton<UmengEventStatistics>.Instance.BuyItem(m_currentItem, m_buyingCount);

        // After buying a weapon or card, the buy button switches to the owned state; other goods
        // restart at quantity 1. SelectItem below then rebuilds the detail, since the IStoreGoods
        // overload does not skip the current item.
        bool disableBuy = m_currentItem is WeaponItem || m_currentItem is CardItem;
        EnableBuy(!disableBuy);

        SelectItem(m_currentItem);

        MessageMenu.Show(GameApp.Instance.LocalizationEx["Confirm.SuccessBuy"],null,"MESSAGE");
    }

    public void OnSelectionChange() {
        int index = m_viewModel.Context.storeMenu.Inventory.SelectedIndex;
        // Rows past m_goodsList.Count are hidden leftovers from a larger category and are ignored.
        // A valid row is also marked Checked.
        if (index >=0 && index < m_goodsList.Count) {
            IStoreGoods goods = m_goodsList[index];

            m_viewModel.Context.storeMenu.Inventory.SelectedItem.Checked = true;
            SelectItem(goods);            
        }
    }

    /// <summary>
    /// Passes on this page's LastPage to the warehouse instead of this page itself.
    /// </summary>
    public void OnBtnWarehouse() {
        Hide();
        m_warehouseMenu.Show(LastPage);
    }

    /// <summary>
    /// Joins both prices with a comma: Money 100 and Coins 50 give "100, 50", Coins 50 alone gives
    /// "50", and neither gives "-". Appending to a null string in C# yields just the appended text.
    /// </summary>
    public static string FormatPrice(IStoreGoods goods) {
        string str = null;
        if (goods.Money > 0) {
            str = string.Format("{0}",goods.Money);
        }
        if (goods.Coins > 0) {
            if (str != null) {
                str += ", ";
            }
            str += string.Format("{0}",goods.Coins);
        }

        return str == null ? "-" : str;
    }

    /// <summary>
    /// Copies any typed goods sequence into a list of IStoreGoods, so every category can share
    /// FillGoods.
    /// </summary>
    void FillItems<T>(IEnumerable<T> items) where T : IStoreGoods {
        List<IStoreGoods> goods = new List<IStoreGoods>();
        foreach (var item in items) {
            goods.Add(item as IStoreGoods);
        }
        FillGoods(goods);
    }

    void FillGoods<T>(List<T> goodsList) where T : IStoreGoods {
        m_goodsList = new List<IStoreGoods>();
        foreach (var item in goodsList) {
            m_goodsList.Add(item as IStoreGoods);
        }

        //找到推荐的武器
        int maxLvl = -1;
        int weaponIndex = -1;
        // Picks the recommended weapon: among primary weapons whose BuyLevel the player has
        // reached, the one with the highest BuyLevel wins, and later rows win ties because of >=.
        // For example, levels 1, 5, 5 at player level 6 pick the third. CreateItem(0) builds an
        // item only to read its weapon category.
        for (int i = 0; i < m_goodsList.Count; i++) {
            IStoreGoods temp = m_goodsList[i];
            ItemBase tempItem = temp.CreateItem(0);
            if (tempItem is WeaponItem) {
                WeaponItem weapon = tempItem as WeaponItem;
                if (weapon.Category == WeaponItemType.WeaponCategory.Primary) {
                    if (temp.BuyLevel <= GameApp.Instance.Profile.Level) {
                        if (temp.BuyLevel >= maxLvl) {
                            maxLvl = temp.BuyLevel;
                            weaponIndex = i;
                        }
                    }
                }
            }
        }

        for (int i = 0; i < m_goodsList.Count; i++) {
            IStoreGoods goods = m_goodsList[i];

            //是否已经获得该物品
            bool owned = false;
            // Only weapons, cards and turrets can show as owned, matched by item name in the
            // profile. Props and packages never do.
            bool canOwned = goods.GoodsItem is WeaponItem || goods.GoodsItem is CardItem || goods.GoodsItem is TurretItem;
            if (canOwned && Profile.Items.Has(goods.GoodsItem.Name)) {
                owned = true;
            }

            // Existing rows are reused in place and missing rows are appended, so the bound list
            // never shrinks.
            ItemInfo itemInfo = m_viewModel.Context.storeMenu.Inventory.GetItem(i);
            if (itemInfo != null) {
                itemInfo.RecommendVisible = false;
                itemInfo.Visible = true;
                itemInfo.Checked = false;
                itemInfo.Name = goods.LocName;
                itemInfo.Icon = goods.Image;
                // The list shows one price: money when it is above zero, otherwise coins, with the
                // icon and colour to match.
                itemInfo.Money = goods.Money > 0 ? CommonFunc.FormatMoney(goods.Money) : CommonFunc.FormatMoney(goods.Coins);
                itemInfo.MoneyIcon = goods.Money > 0 ? "Money" : "Coin";
                itemInfo.MoneyColor = goods.Money > 0
                    ? Color.white
                    : new Color(1.0f, 0.5255f, 0.0f);
                itemInfo.ReqLvl = goods.BuyLevel > 0 ? string.Format("Lv {0}",goods.BuyLevel.ToString()) : string.Empty;
                itemInfo.OwnedFlag = owned;
                // Locked means not owned and the player's level is below BuyLevel, so an owned
                // item never shows as locked.
                itemInfo.LockedFlag = !owned && Profile.Level < goods.BuyLevel;

                ItemBase itembase = goods.CreateItem(0);
                if (itembase is WeaponItem) {
                    WeaponItem weapon = itembase as WeaponItem;
                    if (weapon.Category == WeaponItemType.WeaponCategory.Secondary) {
                        itemInfo.WeaponTypeIcon = "qiang1";
                    }
                    if (weapon.Category == WeaponItemType.WeaponCategory.Primary) {
                        itemInfo.WeaponTypeIcon = "qiang2";
                    }
                    if (weapon.Category == WeaponItemType.WeaponCategory.Heavy) {
                        itemInfo.WeaponTypeIcon = "qiang3";
                    }

                    // Only an unowned recommended weapon gets the recommend mark; every reused row
                    // clears the mark first above.
                    if ((i == weaponIndex) && !itemInfo.OwnedFlag) {
                        itemInfo.RecommendVisible = true;
                    }

                }
                else {
                    itemInfo.WeaponTypeIcon = string.Empty;
                }

            }
            else {
                m_viewModel.Context.storeMenu.Inventory.Add(new ItemInfo {
                    Visible = true,
                    Checked = false,
                    Name = goods.LocName,
                    Icon = goods.Image,
                    Money = goods.Money > 0 ? CommonFunc.FormatMoney(goods.Money) : CommonFunc.FormatMoney(goods.Coins),
                    MoneyIcon = goods.Money > 0 ? "Money" : "Coin",
                    MoneyColor = goods.Money > 0 ? Color.white : new Color(1.0f, 0.5255f, 0.0f),
                    ReqLvl = goods.BuyLevel > 0 ? string.Format("Lv {0}",goods.BuyLevel.ToString()) : string.Empty,
                    OwnedFlag = owned,
                    LockedFlag = !owned && Profile.Level < goods.BuyLevel
                });
            }


        }
        //隐藏多余的
        if (m_goodsList.Count < m_viewModel.Context.storeMenu.Inventory.Count) {
            for (int i = m_goodsList.Count; i < m_viewModel.Context.storeMenu.Inventory.Count; i++) {
                ItemInfo itemInfo = m_viewModel.Context.storeMenu.Inventory.GetItem(i);
                if (itemInfo != null) {
                    itemInfo.Visible = false;
                }
            }
        }
        // Each fill checks and selects row 0.
        ItemInfo first = m_internalUI.Inventory.GetItem(0);
        if (first != null) {
            first.Checked = true;
            m_internalUI.Inventory.SelectItem(0);
        }

        // The grid's line value is half the goods count rounded up: 7 goods give 4, and 8 give 4.
        // It is passed as the grid's maximum per line.
        int lines = m_goodsList.Count % 2 == 1 ? m_goodsList.Count / 2 + 1 : m_goodsList.Count / 2;
        GameUIAPI.SetGridMaxPerLine("Panel-Store", "UIGrid", lines);
    }

    void ScrollItems(float pixels) {
     
    }



    /// <summary>
    /// Skips goods that are already current, unlike the IStoreGoods overload, which always rebuilds
    /// the detail.
    /// </summary>
    void SelectItem(int index) {
        IStoreGoods goods = m_goodsList[index];
        if (m_currentItem == goods) {
            return;
        }

        SelectItem(goods);
    }

    void SelectItem(IStoreGoods goods) {
        if (goods == null) {
            return;
        }

        m_currentItem = goods;

        // The detail and its four property rows are cleared before the type-specific fill, so
        // fields a type leaves alone show reset values. PropertyData must hold at least four rows.
        m_internalUI.ItemDetail.Reset();
        m_internalUI.ItemDetail.locName = goods.GoodsItem.LocName;
        m_internalUI.ItemDetail.GunRotation = 0.0f;

        for (int i = 0; i < 4; i++) {
            StoreItemPropertyNew property = m_internalUI.ItemDetail.PropertyData.GetItem(i);
            property.Reset();
        }

        // Dispatches on the goods' item type. A package is passed as the goods itself cast to
        // StoreData.Package<PackageItemType>, since its entries live on the goods.
        if (goods.GoodsItem is WeaponItem) {
            SetWeaponDetail(goods.GoodsItem as WeaponItem);
        }
        else if (goods.GoodsItem is TurretItem) {
            SetTurretDetail(goods.GoodsItem as TurretItem);
        }
        else if (goods.GoodsItem is PropItem) {
            SetPropDetail(goods.GoodsItem as PropItem);
        }
        else if (goods.GoodsItem is CardItem) {
            SetCardDetail(goods.GoodsItem as CardItem);
        }
        else if (goods.GoodsItem is PackageItem) {
            SetPackageDetail(goods as StoreData.Package<PackageItemType>);
        }

        var context = m_viewModel.Context.storeMenu;
        bool cardAvailable = false;
        // A card the profile lacks can be bought. One the profile holds as a CardItem can be
        // bought only while its Available() returns false.
        if (goods.GoodsItem is CardItem) {
            CardItem cardItem = goods.GoodsItem as CardItem;
            ItemBase profileItem = GameApp.Instance.Profile.Items.Find(cardItem.Name);
            if (profileItem == null) {
                cardAvailable = true;
            }
            else if (profileItem is CardItem) {
                cardItem = profileItem as CardItem;
                cardAvailable = !cardItem.Available();
            }
        }


        // BuyState 2 marks a level lock, taken when BuyLevel is above the player's level and the
        // item isn't held by name. EnableBuy sets 0 for buyable and 1 for owned.
        if (goods.BuyLevel > Profile.Level && !Profile.Items.Has(goods.Name))
        {
            context.BuyingContent = GameApp.Instance.LocalizationEx["StoreMenu.Locked"];
            context.ShowWidgets = false;
            context.BuyState = 2;

            btnWidgetBuy.color = Color.gray;
        }
        else
        {
            // ShowWidgetsSwitch decides whether the quantity buttons appear for an unlocked item.
            if (context.ShowWidgetsSwitch)
            {
                btnWidgetMinus.color = Color.white;
                btnWidgetAdd.color = Color.white;
                context.ShowWidgets = true;
            }
            else
            {
                context.ShowWidgets = false;
            }

            // Props can always be bought, and cards follow cardAvailable. Other goods can be
            // bought only while the profile doesn't hold them by name.
            if (goods.GoodsItem is PropItem)
            {
                EnableBuy(true);
            }
            else if (goods.GoodsItem is CardItem)
            {
                EnableBuy(cardAvailable);
            }
            else
            {
                EnableBuy(!Profile.Items.Has(goods.Name));
            }

        }
    }

    /// <summary>
    /// Sets GunRotation to -30, where SelectItem leaves 0 for every other type.
    /// </summary>
    void SetWeaponDetail(WeaponItem item) {
        m_internalUI.ItemDetail.GunRotation = -30.0f;

        // Fills at most four property rows; rows past PropertyCount stay reset. A row whose
        // LocName is LUCKY gets a percent sign.
        for (int i = 0; i < 4; i++) {
            StoreItemPropertyNew data = m_internalUI.ItemDetail.PropertyData.GetItem(i);
            data.Reset();
            if (i >= item.PropertyCount) {
                continue;
            }
            data.DataVisible = true;
            Property property = item.GetProperty(i);
            data.LocName = property.Config.LocName;
            data.CurrentValue = property.GetValue().ToString();
            data.Icon = property.Config.Icon;
            if (data.LocName == "LUCKY") data.CurrentValue += "%";
        }

        // The lucky text is built only when the weapon has a lucky reward and a "lucky" property;
        // otherwise Description keeps its reset value.
        WeaponAward reward = GameApp.Instance.LuckySystem.GetRewardByName(item.Name);
        Property prop = item.GetProperty("lucky");
        if (reward != null && prop != null) {
            Localization localize = GameApp.Instance.LocalizationEx;
            string desc = localize["Lucky.UI.Desc"];
            for (int i = 0; i < reward.ListReward.Count; i++)
            {
                desc += GetItemDesc(reward.ListReward[i]);
                // The separators give a list like "A, B or C": with n rewards, entries up to n-3
                // get a comma, entry n-2 gets "or", and the last gets nothing. For n = 2 this
                // gives "A or B"; for n = 1 there is no separator.
                if (reward.ListReward.Count >= 2) {
                    if (i <= reward.ListReward.Count - 3) {
                        desc += localize["Lucky.UI.Comma"];
                    }
                    else if (i <= reward.ListReward.Count - 2) {
                        desc += localize["Lucky.UI.Or"];
                    }
                }
            }

            m_internalUI.ItemDetail.Description = desc;
        }
    }

    void SetTurretDetail(TurretItem item) {
        // The same four-row property fill as SetWeaponDetail, with the description taken from the
        // turret's type info.
        for (int i = 0; i < 4; i++) {
            StoreItemPropertyNew data = m_internalUI.ItemDetail.PropertyData.GetItem(i);
            data.Reset();
            if (i >= item.PropertyCount) {
                continue;
            }
            data.DataVisible = true;
            Property property = item.GetProperty(i);
            data.LocName = property.Config.LocName;
            data.CurrentValue = property.GetValue().ToString();
            data.Icon = property.Config.Icon;
            if (data.LocName == "LUCKY") data.CurrentValue += "%";
        }

            m_internalUI.ItemDetail.Description = item.TypeInfo.Description;

    }

    void SetPropDetail(PropItem item) {
        // The same fill as for turrets, with the prop's type-info description.
        for (int i = 0; i < 4; i++) {
            StoreItemPropertyNew data = m_internalUI.ItemDetail.PropertyData.GetItem(i);
            data.Reset();
            if (i >= item.PropertyCount) {
                continue;
            }
            data.DataVisible = true;
            Property property = item.GetProperty(i);
            data.LocName = property.Config.LocName;
            data.CurrentValue = property.GetValue().ToString();
            data.Icon = property.Config.Icon;
            if (data.LocName == "LUCKY") data.CurrentValue += "%";
        }

            m_internalUI.ItemDetail.Description = item.TypeInfo.Description;

    }

    void SetCardDetail(CardItem item) {
        Localization localize = GameApp.Instance.LocalizationEx;
        // The localized text is found by the key "ItemDesc." plus the card's name and formatted
        // with its Duration.
        m_internalUI.ItemDetail.Description = string.Format(localize["ItemDesc." + item.Name], item.Duration);
    }

    void SetPackageDetail(StoreData.Package<PackageItemType> item) {
        var packageContext = GameApp.Instance.StoreData;
   
        StringBuilder sb = new StringBuilder();
        // Writes one line per entry, "- Name" plus " xN" when Num is above 1, so Num 3 gives "-
        // Name x3". Entries not found in any store category are left out.
        foreach (var packageItem in item.PackageItems) {
            IStoreGoods mess= packageContext.FindItemInAll(packageItem.Name);
            if(mess==null){
                continue;
            }
            sb.AppendFormat("- {0}", mess.LocName);
            if (packageItem.Num > 1) {
                sb.AppendFormat(" x{0}", packageItem.Num);
            }

            sb.AppendLine();
        }

        m_internalUI.ItemDetail.Description = sb.ToString();

    }

    void EnableBuy(bool enable) {
        if (enable) {
            // Starting from 0 and incrementing lets ChangeBuyingCount set quantity 1 and refresh
            // the label and cost in one place.
            m_buyingCount = 0;
            ChangeBuyingCount(true);
            btnWidgetBuy.color = Color.white;
            m_viewModel.Context.storeMenu.BuyState = 0;
         
        }
        else {
            Localization localization = GameApp.Instance.LocalizationEx;
            m_viewModel.Context.storeMenu.BuyingContent = localization["StoreMenu.Owned"];

            btnWidgetBuy.color = Color.gray;
            m_viewModel.Context.storeMenu.BuyState = 1;

            // The selected row, if any, is marked owned too, so the list matches the detail.
            if (m_viewModel.Context.storeMenu.Inventory.SelectedItem != null) {
                m_viewModel.Context.storeMenu.Inventory.SelectedItem.OwnedFlag = true;
            }
        }
    }

    public void ChangeBuyingCount(bool inc) {
        if (inc) {
            m_buyingCount ++;
        }
        else {
            m_buyingCount --;
        }
        // The clamp keeps the quantity between 1 and 99: minus at 1 stays 1, and plus at 99 stays
        // 99.
        m_buyingCount = Mathf.Clamp(m_buyingCount,1,99);

        Localization localization = GameApp.Instance.LocalizationEx;
        if (m_buyingCount == 1) {
            m_viewModel.Context.storeMenu.BuyingContent = localization["StoreMenu.Buy"];
        }
        else {
            m_viewModel.Context.storeMenu.BuyingContent = string.Format(localization["StoreMenu.BuyN"],m_buyingCount);
        }

        // Coins are written first and money overrides when above zero, so goods with both prices
        // show the money cost. For example, Money 100 at quantity 3 shows 300 with the Money icon.
        if (m_currentItem.Coins > 0) {
            m_viewModel.Context.storeMenu.Cost = m_currentItem.Coins * m_buyingCount;
            m_viewModel.Context.storeMenu.MoneyIcon = "Coin";
            m_viewModel.Context.storeMenu.MoneyColor = new Color(1.0f,0.5255f,0.0f);
        }
        if (m_currentItem.Money > 0) {
            m_viewModel.Context.storeMenu.Cost = m_currentItem.Money * m_buyingCount;
            m_viewModel.Context.storeMenu.MoneyIcon = "Money";
            m_viewModel.Context.storeMenu.MoneyColor = Color.white;
        }
    }

    public void SetRecommendWeapon(string gunName) {
        // Runs Process as a coroutine, so the selection happens half a second after the context's
        // PreProcess.
        StartCoroutine("Process", gunName); 
    }

    /// <summary>
    /// Waits 0.5 seconds after PreProcess before checking the item, then another 0.5 seconds with
    /// nothing after it.
    /// </summary>
    public IEnumerator  Process(string gunName) {
        m_viewModel.Context.storeMenu.PreProcess();

        yield return new WaitForSeconds(0.5f);
        SetCheckedByName(gunName);

        yield return new WaitForSeconds(0.5f);

    }

    /// <summary>
    /// Matches on a row's Icon, not its name, and stops at the first match.
    /// </summary>
    public void SetCheckedByName(string gunImgName) {
        for (int i = 0; i < m_internalUI.Inventory.Count; i++) {
            ItemInfo info = m_internalUI.Inventory.GetItem(i);
            if (info.Icon == gunImgName) {
                m_internalUI.Inventory.SelectItem(i);
                info.Checked = true;
                GameObject obj = GameUIAPI.GetWidget("Panel-Store", "Panel-Gunlist");
                if (obj != null) {
                    UIDraggablePanel dragPanel = obj.GetComponent<UIDraggablePanel>();
                    if (dragPanel != null) {
                        int lines = m_internalUI.Inventory.Count % 2 == 1 ? m_internalUI.Inventory.Count / 2 + 1 : m_internalUI.Inventory.Count / 2;
                        float drag = (i % lines + 0.2f) / lines;
                        dragPanel.SetDragAmount(drag, 0, false);
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Reward types 1 and 2 name store goods and return the goods' localized name, or an empty
    /// string when no category holds them. Types 3 to 6 map to fixed localization keys, and any
    /// other type gives an empty string.
    /// </summary>
    public static string GetItemDesc(WeaponAwardItem item) {
        Localization localize = GameApp.Instance.LocalizationEx;
        switch (item.Type) {
            case 1:
            case 2:
                IStoreGoods itembase = GameApp.Instance.StoreData.FindItemInAll(item.Item);
                if (itembase != null) {
                    return itembase.LocName;
                }
                break;
            case 3:             //金币
                return localize["Lucky.UI.Coin"];
            case 4:             //钻石
                return localize["Lucky.UI.Money"];
            case 5:             //战券
                return localize["Lucky.UI.WaveTicket"];
            case 6:
                return localize["Lucky.UI.FreeRollCount"];
        }

        return string.Empty;
    }
}
