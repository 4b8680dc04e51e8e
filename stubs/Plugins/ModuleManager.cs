// Stand-in for the native plugin SDK's module manager: says which module the game entered.
using UnityEngine;

public class ModuleManager
{
    private static ModuleManager m_instance;

    public static ModuleManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new ModuleManager();
            }
            return m_instance;
        }
    }

    public void EnterModule(string name, bool flag = false)
    {
        Debug.Log("ModuleManager: enter module " + name + " (" + flag + ")");
    }
}
