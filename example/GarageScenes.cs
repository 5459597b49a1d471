// The garage, the store and the deals screens, and the services of build index 0 that hold the cars and packs.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// The LevelPackManager that CarServices creates, shared with the older main menu's level
	/// pages, downloads and free mode. It stays null until CarServices runs, so those screens must
	/// be built after it.
	/// </summary>
	static LevelPackManager packManager;

	static void CarServices ()
	{
		// Stores the manager both locally and in the shared packManager field.
		LevelPackManager packs = packManager = World.Obj ("LevelPackManager").With<LevelPackManager> ();
		// Pack addresses are redirected only when ServerUrl is set. The bundle URLs are static, so
		// they are set before the bundle manager is created below.
		if (ServerUrl != null) {
			packs.packsURL = ServerUrl + "packs/";
			AssetBundleManagerNew.snowUrl = ServerUrl + "packs/snow";
			AssetBundleManagerNew.rainUrl = ServerUrl + "packs/rain";
			AssetBundleManagerNew.carsUrl = ServerUrl + "packs/cars";
		}
		World.Obj ("AssetBundleManagerNew").With<AssetBundleManagerNew> ();
		World.Obj ("AppsFlyer").With<RALVENIXAppsFlyer> ();
		World.Obj ("Invoker").With<Invoker> ().levelPackMan = packs;
		World.Obj ("CarsPrefabContainer").With<CarsPrefabContainer> ();
		World.Obj ("CarsPrefabContainerBundle").With<CarsPrefabContainerBundle> ().lockedBuild = true;
		ParkedCarsContainer parked = World.Obj ("ParkedCarsContainer").With<ParkedCarsContainer> ();
		// Two parked cars, each a prefab that ParkedCar builds.
		parked.allCars = new[] { Host.MakePrefab (() => ParkedCar ("Beetle")), Host.MakePrefab (() => ParkedCar ("Nissan_Murano")) };
	}

	/// <summary>A parked car as its prefab holds it: a body and a collider, none of the player's scripts.</summary>
	static GameObject ParkedCar (string name)
	{
		GameObject car = World.Obj (name);
		// Kinematic, so physics never moves the parked car; only its collider takes part.
		car.With<Rigidbody> ().isKinematic = true;
		car.With<BoxCollider> ();
		World.Obj ("Body", car).With<MeshRenderer> ();
		return car;
	}

	static Camera ShowroomCamera ()
	{
		// The showroom camera orbits the GarageBase object, and rotation is enabled.
		GameObject camera = World.Obj ("Main Camera", tag: "MainCamera");
		MouseOrbitImproved orbit = camera.With<MouseOrbitImproved> ();
		orbit.garageBaseObject = World.Obj ("GarageBase").transform;
		orbit.canRotate = true;
		return camera.With<Camera> ();
	}

	static void Garage ()
	{
		ShowroomCamera ();
		GameObject canvas = World.UI ("GarageCanvas");
		BaseGarage garage = World.UI ("BaseGarage", canvas).With<BaseGarage> ();
		garage.carSpawnPoint = World.Obj ("CarSpawnPoint").transform;
		// Six health bars and six speed bars are requested. The loop after this gives each bar an
		// Image.
		garage.Wire (("healthBars", 6), ("speedBars", 6));
		foreach (GameObject bar in garage.healthBars.Concat (garage.speedBars)) bar.With<Image> ();
		foreach (GameObject shown in new[] { garage.ColorButtonParent, garage.ComboButton, garage.dealsButton, garage.NextBtn, garage.PreviousBtn })
			shown.SetActive (true);
		GameObject palette = World.UI ("Palette", garage.ColorButtonParent);
		// The four colour buttons are moved under a Palette object created inside
		// ColorButtonParent.
		foreach (Button colour in new[] { garage.ColorButton_1, garage.ColorButton_2, garage.ColorButton_3, garage.ColorButton_4 })
			colour.transform.parent = palette.transform;
		GarageColors colors = World.Obj ("GarageColors").With<GarageColors> ().Wire ();
		foreach (GameObject building in new[] { colors.garage1, colors.garage2, colors.garage3, colors.garage4 }) building.With<MeshRenderer> ();
		// Rebuilds the catalogue so the garage lists the cars in garage order.
		CarCatalogue ();
	}

	static void Store ()
	{
		GameObject canvas = World.UI ("StoreCanvas");
		Store store = World.UI ("Store", canvas).With<Store> ().Wire ();
		store.giftButton.SetActive (true);
		store.dailyRewardButton.SetActive (true);
		store.dealsButton.SetActive (true);
		CarCatalogue ();
	}

	static void Deals ()
	{
		Deals deals = World.UI ("DealsCanvas").With<Deals> ();
		deals.packOf4CarsPrice = World.Text ("PackOf4CarsPrice", deals.gameObject);
	}

	static void DealsCarsView ()
	{
		ShowroomCamera ();
		DealsCarView view = World.UI ("DealsCarView", World.UI ("DealsCanvas")).With<DealsCarView> ();
		view.carSpawnPoint = World.Obj ("CarSpawnPoint").transform;
		// The same six-and-six bar layout as the garage, with the palette built the same way,
		// under the deals view itself.
		view.Wire (("healthBars", 6), ("speedBars", 6));
		foreach (GameObject bar in view.healthBars.Concat (view.speedBars)) bar.With<Image> ();
		GameObject palette = World.UI ("Palette", view.gameObject);
		foreach (Button colour in new[] { view.ColorButton_1, view.ColorButton_2, view.ColorButton_3, view.ColorButton_4 })
			colour.transform.parent = palette.transform;
		CarCatalogue ();
	}
}
