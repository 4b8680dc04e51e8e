using UnityEngine;

public partial class IAPManager
{
    /// <summary>
    /// Reads Resources/Config/IAPConfig.csv: a header line, then one row a category with its name, the
    /// purchase that unlocks it (the last part of one of the ids above), and the first and last
    /// locked index.
    /// </summary>
    void LoadIAPCSVConfig()
    {
        TextAsset config = Resources.Load<TextAsset>("Config/IAPConfig");
        if (config == null)
        {
            Debug.Log("IAP config not found: nothing is locked");
            return;
        }
        string[] ids = { iapIDUnlockAll, iapIDUnlockFoods, iapIDUnlockDecorations, iapIDNOAds };
        string[] lines = config.text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Trim().Split(',');
            if (cells.Length < 4)
            {
                continue;
            }
            IAPLockItem item = new IAPLockItem();
            item.name = cells[0].Trim();
            foreach (string id in ids)
            {
                if (id.EndsWith("." + cells[1].Trim()))
                {
                    item.iapId = id;
                }
            }
            if (item.iapId == null)
            {
                Debug.Log("IAP config: unknown purchase " + cells[1] + " for " + item.name);
                continue;
            }
            item.lockRange[0] = int.Parse(cells[2].Trim());
            item.lockRange[1] = int.Parse(cells[3].Trim());
            iapLockItemDic[item.name] = item;
        }
    }
}
