/*
 * Static state shared across scenes: the chosen food, drink, sauce, plate and side dish indices,
 * resource paths built from the chosen food's name, and an in-memory string key/value store.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GlobalDataManager {
	public static string generalButtonEffectPath = "Sound/button_general";
	public static int foodIndex = 0;
	/// <summary>
	/// foodIndex indexes this array, so valid values run from 0 to 9; BookTurnManager.SelectFood
	/// writes the picked index.
	/// </summary>
	private static string[] foodNames = new string[] {"bacon", "calamari", "chicken-drumstick", "cod-fillet", "mozzarella-cheese-sticks", "popcorn-chicken", "onion-flower","shrimp","potato-wedges","wings"}; 

	public static int drinkIndex = -1;

	public static int sauceIndex = -1;

	public static int plateIndex = 0;

	public static int sideDishIndex = -1;
	
	public static void ResetFoodIndex()
	{
		foodIndex = 0;
		drinkIndex = -1;
		sauceIndex = -1;
		plateIndex = 0;
		sideDishIndex = -1;
	}

	public static string getFoodName() {
		return foodNames [foodIndex];
	}

	public static string getFoodInPlatePrefabName() {
		string foodName = foodNames [foodIndex];
		// For index 0 this gives Prefabs/FoodBeforeDip/baconBeforeDipInPlate.
		return "Prefabs/FoodBeforeDip/" + foodName + "BeforeDipInPlate";
	}

	//返回的 prefab 是几个图片在一起的 prefab
	public static string getFoodBeforeCoatePrefabPath() {
		string foodName = foodNames [foodIndex];
		return "Prefabs/FoodBeforeCoate/" + foodName;
	}

	private static IDictionary<string,string> dataDic = new Dictionary<string,string>();


	/// <summary>
	/// A missing key returns defaultValue; stored values last only as long as the static dictionary
	/// does.
	/// </summary>
	public static string GetData(string key,string defaultValue){
		if (dataDic.ContainsKey(key)) {
			return dataDic[key];
		}
		return  defaultValue;

	}

	public static void SetData(string key,string value){
		dataDic[key] = value;
	}
}
