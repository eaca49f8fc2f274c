/*
 * Drives the garage screen. Awake looks up scene objects by name, and Start builds the five car
 * records, applies the half-price promo and shows the current car. The Left, Right and Execute
 * handlers then move through the cars and buy, select or launch a race. The car list and the shown
 * index are static, so they outlive this component, while each Start rebuilds the records from
 * PersistManager. Navigation refreshes the arrows, car panel and selection tick in that order,
 * while Execute updates only the pieces its branch changes.
 */
using System.Collections;
using UnityEngine;

public class CarsGarageController : MonoBehaviour {
    /// <summary>
    /// Number of cars. HERO_CAR_INFOS and carImages are sized from it when they are created, so
    /// changing it later does not resize them.
    /// </summary>
    public static  int CARS_NUM = 5;

    public static HeroCarInfo[] HERO_CAR_INFOS = new HeroCarInfo[CARS_NUM];

    /// <summary>
    /// Index of the car on display. Being static, it keeps its value across scene reloads, and
    /// InitCarItems overwrites it only when some car is selected.
    /// </summary>
    private static int CURRENT_CARS_INDEX = 0;

    private Transform menuCameraTransform;
    private Transform mainCameraTransform;
    private GameObject arrowLeft;
    private GameObject arrowRight;
    private GameObject selectionFrame;
    private GameObject selectionTick;
    private FunctionButtonController functionButtonController;
    private CarSpeedController carSpeedController;
    private CarArmorController carArmorController;
    private tk2dTextMesh carName;
    private GameObject carPrizeLabel;
    private tk2dTextMesh carPrize;

    private GameObject currencyMeter;
    private Vector3 currencyMeterPos;
    private tk2dTextMesh globalTrashCurrency;

    private CarsCounterController carsCounterController;

    private GameObject discountBadge;

    private GameObject carLocked;
    private GameObject carAvailable;

    private GameObject[] carImages = new GameObject[CARS_NUM];

    private MainMenuController mainMenuController;
    
    /// <summary>
    /// Resolves the UI pieces by child name under the menu and main cameras, so the scene's object
    /// names must match these strings.
    /// </summary>
    void  Awake() {

        mainCameraTransform = GameObject.Find(GameParams.MAIN_CAMERA_NAME).transform;
        menuCameraTransform = GameObject.Find(GameParams.MENU_CAMERA_NAME).transform;
        mainMenuController = mainCameraTransform.GetComponent<MainMenuController>();

        arrowLeft = GameUtils.FindChild(menuCameraTransform.gameObject, "arrow_left");
        arrowRight= GameUtils.FindChild(menuCameraTransform.gameObject, "arrow_right");

        selectionFrame = GameUtils.FindChild(menuCameraTransform.gameObject, "selection_frame");
        selectionTick = GameUtils.FindChild(selectionFrame, "tick");

        functionButtonController = GameUtils.FindChild(menuCameraTransform.gameObject, "function_button").GetComponent<FunctionButtonController>();

        carSpeedController = GameUtils.FindChild(menuCameraTransform.gameObject, "car_speed").GetComponent<CarSpeedController>();
        carArmorController = GameUtils.FindChild(menuCameraTransform.gameObject, "car_armor").GetComponent<CarArmorController>();

        carName = GameUtils.FindChild(menuCameraTransform.gameObject,"car_name").GetComponent<tk2dTextMesh>();

        carPrize = GameUtils.FindChild(menuCameraTransform.gameObject, "car_prize").GetComponent<tk2dTextMesh>();
        carPrizeLabel = GameUtils.FindChild(menuCameraTransform.gameObject, "car_prize_label");

        carLocked = GameUtils.FindChild(menuCameraTransform.gameObject, "car_locked");
        carAvailable = GameUtils.FindChild(menuCameraTransform.gameObject, "car_available");

        currencyMeter = GameUtils.FindChild(mainCameraTransform.gameObject, "currency_meter");
        currencyMeterPos = currencyMeter.transform.localPosition;
        globalTrashCurrency = GameUtils.FindChild(currencyMeter,"trash_currency_value").GetComponent<tk2dTextMesh>();

        carsCounterController = GameUtils.FindChild(menuCameraTransform.gameObject, "cars_counter").GetComponent<CarsCounterController>();

        discountBadge = GameUtils.FindChild(menuCameraTransform.gameObject, "discount_badge");

        // Hidden by default; Start or the arrow handlers turn it on only for the offer car while
        // the promo flag is set.
        discountBadge.SetActive(false);
    }

    void Start() {
        // InitCarItems must run first: it fills HERO_CAR_INFOS and carImages and sets
        // OFFER_CAR_ID, which the promo step and the display calls below all read.
        InitCarItems();

        if (GameParams.SHOW_PROMO_CAR_IN_GARAGE) {
            CURRENT_CARS_INDEX = GameParams.OFFER_CAR_ID;

            // Halves the offer car's price with integer division, so 3000 becomes 1500.
            // InitCarItems builds fresh records on each Start, so the halving does not stack
            // across visits.
            HERO_CAR_INFOS[GameParams.OFFER_CAR_ID].Price = HERO_CAR_INFOS[GameParams.OFFER_CAR_ID].Price / 2;

            discountBadge.SetActive(true);
        }

        SetArrowsVisibility();
        SetCarItem();
        SetSelectionTick();

        // With effect false the amount is ignored and only the stored balance is shown, so the -1
        // does nothing here.
        DecrementCurrency(false, -1);

        carsCounterController.SetCarsCounter();
    }

    /// <summary>
    /// Either punch-scales the balance text and counts it down by valueToDecrement, or, when effect
    /// is false, just writes the stored balance.
    /// </summary>
    void DecrementCurrency(bool effect, int valueToDecrement) {
        if (effect) {
            iTween.PunchScale(globalTrashCurrency.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.1f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true, "space", Space.World));
            StartCoroutine(DecrementCurrency(valueToDecrement));
        } else {
            UpdateCurrency();
        }
    }

    /// <summary>
    /// Starts the text at GameParams.GLOBAL_TRASH_CURRENCY plus the amount and subtracts
    /// ceil(amount / 15) on each of 15 steps, about 0.033 s apart. For 3000 the step is 200 and the
    /// count lands on the balance. For 100 the step is 7, so the loop subtracts 105, and the
    /// closing UpdateCurrency overwrites the result with the stored value.
    /// </summary>
    IEnumerator DecrementCurrency(int valueToDecrement) {
        float tempValue = GameParams.GLOBAL_TRASH_CURRENCY + valueToDecrement;
        float destValue = GameParams.GLOBAL_TRASH_CURRENCY;
        float time = 0.5f;
        int iterations = 15;

        float chunkedTime = time / iterations;
        float chunkedValue = Mathf.Ceil(valueToDecrement / (float)iterations);

        for (int i = 0; i < iterations; i++) {
            tempValue = tempValue - chunkedValue;
            globalTrashCurrency.text = "" + tempValue;
            globalTrashCurrency.Commit();
            yield return new WaitForSeconds(chunkedTime);
        }

        UpdateCurrency();
    }

    /// <summary>
    /// Upward counterpart of the purchase animation, for coins granted from outside the garage. The
    /// count starts valueToIncrement below GameParams.GLOBAL_TRASH_CURRENCY and climbs toward it.
    /// </summary>
    public void IncrementCurrencyAfterOfferwall(int valueToIncrement) {
        iTween.PunchScale(globalTrashCurrency.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1.1f, "time", 1.0f, "easetype", iTween.EaseType.linear, "islocal", true, "space", Space.World));
        StartCoroutine(IncrementCurrency(valueToIncrement));
    }

    /// <summary>
    /// Same stepping as the countdown: 15 steps of ceil(amount / 15), so 450 climbs by 30 per step.
    /// UpdateCurrency then shows the stored value.
    /// </summary>
    IEnumerator IncrementCurrency(int valueToIncrement) {
        float tempValue = GameParams.GLOBAL_TRASH_CURRENCY - valueToIncrement;
        float destValue = GameParams.GLOBAL_TRASH_CURRENCY;
        float time = 0.5f;
        int iterations = 15;

        float chunkedTime = time / iterations;
        float chunkedValue = Mathf.Ceil(valueToIncrement / (float)iterations);

        for (int i = 0; i < iterations; i++) {
            tempValue = tempValue + chunkedValue;
            globalTrashCurrency.text = "" + tempValue;
            globalTrashCurrency.Commit();
            yield return new WaitForSeconds(chunkedTime);
        }

        UpdateCurrency();
    }

    /// <summary>
    /// Reads the balance from PersistManager rather than GameParams. Commit applies the new text to
    /// the tk2d mesh.
    /// </summary>
    public void UpdateCurrency() {
        globalTrashCurrency.text = "" + PersistManager.GetGlobalTrashCurrency();
        globalTrashCurrency.Commit();
    }

    /// <summary>
    /// Hides the left arrow on the first car and the right arrow on the last; with CARS_NUM at 5
    /// these are index 0 and index 4.
    /// </summary>
    private void SetArrowsVisibility() {
        if (CURRENT_CARS_INDEX == 0) {
            arrowLeft.SetActive(false);
            arrowRight.SetActive(true);
        } else if (CURRENT_CARS_INDEX == CARS_NUM - 1) {
            arrowLeft.SetActive(true);
            arrowRight.SetActive(false);
        } else {
            arrowLeft.SetActive(true);
            arrowRight.SetActive(true);
        }
    }

    /// <summary>
    /// Ignored while menu buttons are blocked. Otherwise it steps back one car and clamps at 0, so
    /// a press on the first car just redraws the same car.
    /// </summary>
    public void Left() {
        if (MainMenuController.BUTTONS_BLOCKED) {
            return;
        }
        CURRENT_CARS_INDEX--;
        if (CURRENT_CARS_INDEX < 0) {
            CURRENT_CARS_INDEX = 0;
        }

        // The badge follows the car shown: it is visible only on the offer car and only while the
        // promo flag is on.
        if (CURRENT_CARS_INDEX == GameParams.OFFER_CAR_ID && GameParams.SHOW_PROMO_CAR_IN_GARAGE) {
            discountBadge.SetActive(true);
        } else {
            discountBadge.SetActive(false);
        }

        SetArrowsVisibility();
        SetCarItem();
        SetSelectionTick();
    }

    /// <summary>
    /// Same as Left, but steps forward and clamps at CARS_NUM - 1.
    /// </summary>
    public void Right() {
        if (MainMenuController.BUTTONS_BLOCKED) {
            return;
        }
        CURRENT_CARS_INDEX++;
        if (CURRENT_CARS_INDEX > CARS_NUM-1) {
            CURRENT_CARS_INDEX = CARS_NUM-1;
        }

        if (CURRENT_CARS_INDEX == GameParams.OFFER_CAR_ID && GameParams.SHOW_PROMO_CAR_IN_GARAGE) {
            discountBadge.SetActive(true);
        } else {
            discountBadge.SetActive(false);
        }

        SetArrowsVisibility();
        SetCarItem();
        SetSelectionTick();
    }

    /// <summary>
    /// Fills the panel from the current record. Owned cars hide the price and both status markers.
    /// Other cars show the price and are marked locked when it exceeds the stored balance: price
    /// 4000 with 3500 coins shows locked, and with 4000 coins shows available.
    /// </summary>
    private void SetCarItem() {
        HeroCarInfo heroCarInfo = HERO_CAR_INFOS[CURRENT_CARS_INDEX];

        SetCarImage(heroCarInfo.ItemName);

        carSpeedController.SetSpeedPoints(heroCarInfo.MaxSpeedPoints);
        carArmorController.SetArmorPoints(heroCarInfo.ArmorPoints);

        if (heroCarInfo.Equipped) {
            carPrizeLabel.SetActive(false);
            carPrize.gameObject.SetActive(false);

            carAvailable.SetActive(false);
            carLocked.SetActive(false);
        } else {
            carPrizeLabel.SetActive(true);
            carPrize.gameObject.SetActive(true);

            carPrize.text = "" + heroCarInfo.Price;
            carPrize.Commit();

            if (heroCarInfo.Price > PersistManager.GetGlobalTrashCurrency()) {
                carAvailable.SetActive(false);
                carLocked.SetActive(true);
            } else {
                carAvailable.SetActive(true);
                carLocked.SetActive(false);
            }
        }

        carName.text = "" + heroCarInfo.Name;
        carName.Commit();
    }

    /// <summary>
    /// Turns on only the preview whose object name equals the record's ItemName, so the names set
    /// in InitCarItems must match the children of the car group.
    /// </summary>
    private void SetCarImage(string name) {
        foreach (GameObject carImg in carImages) {
            carImg.SetActive(carImg.name == name);
        }
    }

    private void SetSelectionTick() {
        SetSelectionTick(false);
    }

    /// <summary>
    /// Maps the record to one of three states. Owned and selected shows the frame and tick with the
    /// race label. Owned only shows the frame with the select label. Not owned hides both with the
    /// buy label. When effect is true, the tick also gets a punch-scale.
    /// </summary>
    private void SetSelectionTick(bool effect) {
        HeroCarInfo heroCarInfo = HERO_CAR_INFOS[CURRENT_CARS_INDEX];

        if (heroCarInfo.Equipped) {
            if (heroCarInfo.Selected) {
                selectionFrame.SetActive(true);
                selectionTick.SetActive(true);
                if (effect) {
                    iTween.PunchScale(selectionTick, iTween.Hash("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 0.7f, "easetype", iTween.EaseType.linear, "islocal", true, "space", Space.World));
                }
                functionButtonController.SetRace();
            } else {
                selectionFrame.SetActive(true);
                selectionTick.SetActive(false);
                functionButtonController.SetSelect();
            }
        } else {
            selectionFrame.SetActive(false);
            selectionTick.SetActive(false);
            functionButtonController.SetBuy();
        }
    }

    /// <summary>
    /// One button does four jobs depending on the shown car: race if it is owned and selected,
    /// select it if owned, buy it if affordable, otherwise open the free-coins screen.
    /// Affordability here is checked against GameParams.GLOBAL_TRASH_CURRENCY, while SetCarItem's
    /// locked marker uses PersistManager.
    /// </summary>
    public void Execute() {
        if (MainMenuController.BUTTONS_BLOCKED) {
            return;
        }
        HeroCarInfo heroCarInfo = HERO_CAR_INFOS[CURRENT_CARS_INDEX];
        if (heroCarInfo.Equipped) {
            if (heroCarInfo.Selected) {
                Debug.Log("Go to race.");
                GameParams.SELECTED_CAR = CURRENT_CARS_INDEX;

                // On the first play the episode screen is skipped. Distance and speed increments
                // are turned off, the last unlocked level is chosen with CURRENT_LEVEL_NUM one
                // below SELECTED_LEVEL, and the gameplay scene loads directly.
                if (PlayerFlowManager.IsFirstPlay()) {
                    GameState.INCREMENT_DISTANCE = false;
                    GameState.INCREMENT_SPEED = false;

                    GameParams.SELECTED_LEVEL = GameParams.LAST_UNLOCKED_LEVEL;
                    GameState.CURRENT_LEVEL_NUM = GameParams.SELECTED_LEVEL - 1;

                    LevelLoader.LoadLevel("gameplay");
                } else {
                    LevelLoader.LoadLevel("episodes");
                }

                // Marks the menu intro as shown, so ButtonEffectController skips its slide-in on
                // the next menu visit.
                MainMenuController.MENU_BUTTON_ANIMATION_SHOWN = true;
            } else {
                // Clearing every record first keeps a single car selected in memory;
                // PersistManager.SelectCar then stores the choice.
                UnselectItems();

                PersistManager.SelectCar(CURRENT_CARS_INDEX);

                GameParams.SELECTED_CAR = CURRENT_CARS_INDEX;


                functionButtonController.SetRace();
                heroCarInfo.Selected = true;
                SetSelectionTick(true);
                MusicManager.GetInstance().PlaySound("car_selected");
            }
        } else if (GameParams.GLOBAL_TRASH_CURRENCY >= heroCarInfo.Price) {
            // The design event name is the prefix followed by the car index, so index 2 appends 2.
            GA.API.Design.NewEvent(AnalyticsParams.DSGN_CAR_BOUGHT_PREFIX + CURRENT_CARS_INDEX);

            MusicManager.GetInstance().PlaySound("purchase");
            MusicManager.GetInstance().PlaySound("car_selected");
            PersistManager.BuyCar(heroCarInfo.ItemName);
            PersistManager.AddGlobalTrashCurrency(-heroCarInfo.Price);
            // The record is marked owned and selected before SetSelectionTick(true), so the tick
            // appears and pulses. SetCarItem is not rerun, which is why the price label and status
            // markers are hidden by hand below.
            heroCarInfo.Equipped = true;
            UnselectItems();
            PersistManager.SelectCar(CURRENT_CARS_INDEX);
            functionButtonController.SetRace();
            heroCarInfo.Selected = true;
            SetSelectionTick(true);
            GameParams.SELECTED_CAR = CURRENT_CARS_INDEX;

            // Counts the display down by the record's price, which is already halved when the
            // promo applies to this car.
            DecrementCurrency(true, heroCarInfo.Price);

            carPrizeLabel.SetActive(false);
            carPrize.gameObject.SetActive(false);

            carsCounterController.SetCarsCounter();

            carAvailable.SetActive(false);
            carLocked.SetActive(false);
        } else {
            // The car is neither owned nor affordable, so the button sends the player to the
            // free-coins screen.
            mainMenuController.GoToFreeCoins();
        }
    }

    /// <summary>
    /// Clears the in-memory flag on all five records; persisted selection is left alone.
    /// </summary>
    private void UnselectItems() {
        foreach (HeroCarInfo heroCarInfo in HERO_CAR_INFOS) {
            heroCarInfo.Selected = false;
        }
    }

    /// <summary>
    /// Builds the five records in display order and pairs each with its preview object under the
    /// car group. Ownership and selection are read from PersistManager, except that car 0 is always
    /// owned and gets no price. SetupCar is called after the speed points are assigned, since it
    /// derives MaxSpeed from them.
    /// </summary>
    void InitCarItems() {
        GameObject carGroup = GameObject.Find(GameParams.CAR_GROUP_OBJECT_NAME);
        HeroCarInfo hci0 = new HeroCarInfo();
        hci0.Equipped = true; // mark items free.
        hci0.First = true;
        hci0.ItemName = "shop_hero_1";
        hci0.Name = "Cobra";
        hci0.Rank = 0;
        hci0.Selected = PersistManager.CarSelected(0);
        hci0.ArmorPoints = 2;
        hci0.MaxSpeedPoints = 2;
        hci0.SetupCar();
        HERO_CAR_INFOS[0] = hci0;
        carImages[0] = GameUtils.FindChild(carGroup, hci0.ItemName);

        HeroCarInfo hci1 = new HeroCarInfo();
        hci1.ItemName = "shop_hero_2";
        hci1.Price = 3000;
        hci1.Name = "Falcon";
        hci1.Equipped = PersistManager.IsCarBought(hci1.ItemName);
        hci1.Selected = PersistManager.CarSelected(1);
        hci1.Rank = 1;
        hci1.ArmorPoints = 3;
        hci1.MaxSpeedPoints = 3;
        hci1.SetupCar();
        HERO_CAR_INFOS[1] = hci1;
        carImages[1] = GameUtils.FindChild(carGroup, hci1.ItemName);

        //Setting up for discount
        GameParams.NEW_CAR_02_PROMO_PRIZE = hci1.Price / 2;
        // Car 1 is the offer car that Start reads; the promo price stored just above is half its
        // 3000, which is 1500.
        GameParams.OFFER_CAR_ID = 1;

        HeroCarInfo hci2 = new HeroCarInfo();
        hci2.ItemName = "shop_hero_3";
        hci2.Price = 4000;
        hci2.Name = "Python";
        hci2.Equipped = PersistManager.IsCarBought(hci2.ItemName);
        hci2.Selected = PersistManager.CarSelected(2);
        hci2.Rank = 2;
        hci2.ArmorPoints = 4;
        hci2.MaxSpeedPoints = 4;
        hci2.SetupCar();
        HERO_CAR_INFOS[2] = hci2;
        carImages[2] = GameUtils.FindChild(carGroup, hci2.ItemName);

        HeroCarInfo hci3 = new HeroCarInfo();
        hci3.ItemName = "shop_hero_4";
        hci3.Price = 5000;
        hci3.Name = "Shark";
        hci3.Equipped = PersistManager.IsCarBought(hci3.ItemName);
        hci3.Selected = PersistManager.CarSelected(3);
        hci3.Rank = 3;
        hci3.ArmorPoints = 5;
        hci3.MaxSpeedPoints = 5;
        hci3.SetupCar();
        HERO_CAR_INFOS[3] = hci3;
        carImages[3] = GameUtils.FindChild(carGroup, hci3.ItemName);

        HeroCarInfo hci4 = new HeroCarInfo();
        hci4.ItemName = "shop_hero_5";
        hci4.Price = 7000;
        hci4.Name = "Piranha";
        hci4.Equipped = PersistManager.IsCarBought(hci4.ItemName);
        hci4.Selected = PersistManager.CarSelected(4);
        hci4.Rank = 4;
        hci4.ArmorPoints = 7;
        hci4.MaxSpeedPoints = 7;
        hci4.SetupCar();
        HERO_CAR_INFOS[4] = hci4;
        carImages[4] = GameUtils.FindChild(carGroup, hci4.ItemName);

        // Select selected car
        bool isSomethingSelected = false;
        int i = 0;
        // Takes the first record marked selected as both the shown car and the selected car.
        foreach (HeroCarInfo heroCarInfo in HERO_CAR_INFOS) {
            isSomethingSelected = heroCarInfo.Selected;
            if (isSomethingSelected) {
                CURRENT_CARS_INDEX = i;
                GameParams.SELECTED_CAR = i;
                break;
            }
            i++;
        }

        // Falls back to selecting and persisting car 0 when nothing is selected.
        // CURRENT_CARS_INDEX is not reset here, so the display may stay on another car.
        if (!isSomethingSelected) {
            HERO_CAR_INFOS[0].Selected = true;
            PersistManager.SelectCar(0);
            GameParams.SELECTED_CAR = 0;
        }
    }
}

/// <summary>
/// Switches the shared action button between its select, race and buy labels. Each setter activates
/// one label and hides the other two.
/// </summary>
public class FunctionButtonController : MonoBehaviour {
    private GameObject selectLabel;
    private GameObject raceLabel;
    private GameObject buyLabel;

    void Awake() {
        selectLabel = GameUtils.FindChild(gameObject, "btn_select_label");
        raceLabel = GameUtils.FindChild(gameObject, "btn_race_label");
        buyLabel = GameUtils.FindChild(gameObject, "btn_buy_label");
    }

    public void SetSelect() {
        selectLabel.SetActive(true);
        raceLabel.SetActive(false);
        buyLabel.SetActive(false);
    }

    public void SetRace() {
        selectLabel.SetActive(false);
        raceLabel.SetActive(true);
        buyLabel.SetActive(false);
    }

    public void SetBuy() {
        selectLabel.SetActive(false);
        raceLabel.SetActive(false);
        buyLabel.SetActive(true);
    }
}
