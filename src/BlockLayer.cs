/*
 * Shows a global blocking overlay by instantiating the BlockLayer resource prefab; each copy
 * registers itself on Start, and Remove destroys it now or after a delay.
 */
using UnityEngine;

public class BlockLayer : MonoBehaviour {
		private static BlockLayer m_instance;
		void Start(){
				m_instance = this;
		}

		//不带描述，全局遮罩
		public static void Show()
		{				
				var blockLayer = Resources.Load<BlockLayer>("BlockLayer");
				Instantiate(blockLayer);
		}

		public static void Remove(float delay = 0f)
		{
				if(m_instance)
				{
						if(delay > 0)
						m_instance.Invoke("Dispose", delay);
						else
						m_instance.Dispose();
				}
		}

		public void Dispose()
		{
				Destroy(m_instance.gameObject);
				m_instance = null;
		}
}
