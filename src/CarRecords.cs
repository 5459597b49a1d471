using UnityEngine;
using System;

// A car of the catalogue (CarDynamicData): what the garage shows and sells.
public struct _DynamicCarProperties
{
	public string _CarName;
	public int _CarNumbInGarage;
	public int _Health;
	public int _Speed;
	public string _CarType;
	public string _ColorOption;
	public Color _PalleteColor_1;
	public Color _PalleteColor_2;
	public Color _PalleteColor_3;
	public Color _PalleteColor_4;
	public int _SelectedColor;
	public bool _IsCarUnlocked;
	public bool _UnlockByCoin;
	public bool _UnlockByIAP;
	public string _IAP_id;
	public string _IAPValue;
	public int _CoinValue;
	public bool _IsAssetBundle;

	public override string ToString ()
	{
		return _CarName;
	}
}

// A car as set in the inspector of CarProperties and the deals view.
[Serializable]
public class _CarProperties
{
	public string _CarName;
	public int _CarNumbInGarage;
	public int _Health;
	public int _Speed;
	public Color[] _PalleteColor = new Color[4];
	public bool _IsCarUnlocked;
	public bool _UnlockByCoin;
	public bool _UnlockByIAP;
	public int CoinValue;
}
