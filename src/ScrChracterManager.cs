/*
 * Runs the garage car selection. Start merges the saved lock state and paint from ScrGameData into
 * the inspector's carsCategory array by car name, sends each car's data to its ScrCarController,
 * and collects gift cars. The selection methods set modelNum, the index into carsCategory that the
 * paint, texture and confirm methods later act on, and point the spin and camera targets at that
 * car. Unlocked picks become lastSelectedCar and are saved, while locked picks show a buy prompt.
 * CalculateItemsShop lays every car out as a still showroom item and counts the unlocked ones,
 * ConfirmGarageData shows only lastSelectedCar for play, and ControlSelectedCar forwards steering
 * messages to it.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

// BUY ITEM -> UNLOCK -> SELECT
// SELECS -> LOAD SELECTED CAR DATA -> SAVE
// SAVE -> SAVE SELECTED CAR MODEL, TYPE

public class ScrChracterManager : MonoBehaviour
{

    /// <summary>
    /// The car transform most recently shown; the spin control and the in-game camera are aimed
    /// from it.
    /// </summary>
    public Transform currentCar;
    /// <summary>
    /// Array indices are the model numbers used by modelNum, selectedCar.x and
    /// ScrGameData.selectedCar.
    /// </summary>
    public Cars[] carsCategory;
    [HeaderAttribute("UI Connect")]
    public ScrSpinWithMouse2 spincar;
    [HeaderAttribute("Debug")]
    public int modelNum;
    public int typeNum;
    public Vector2 selectedCar;
    /// <summary>
    /// Set by selectCar and by unlocked picks in SelectCarTemp and SelectCarTempOnUi;
    /// ConfirmGarageData and ControlSelectedCar act on its model.
    /// </summary>
    public Cars lastSelectedCar;
    public List<Transform> allCars = new List<Transform>();
    /// <summary>
    /// Counted from zero by CalculateItemsShop and raised by OpenCar; allCarsNum is set only by
    /// CalculateItemsShop.
    /// </summary>
    public int openedCarsNum;
    public int allCarsNum;

    /// <summary>
    /// Rebuilt in Start after the save merge, from the entries whose data has asGift set.
    /// </summary>
    public List<Cars> carsCategoryGifts;

    public static ScrChracterManager instance;

    void Initial()
    {
        instance = this;
    }

    void Start()
    {
        // A fresh list keeps allCars in carsCategory order with no entries left from an earlier
        // run.
        allCars = new List<Transform>();

        // Merges saved lock state and paint into each configured car by name before driving its
        // controller; cars absent from the save keep their inspector values.
        for (int i = 0; i < carsCategory.Length; i++)
        {
            // With an empty saved list, the inner loop is skipped and every car goes to its
            // controller unchanged.
            if (ScrGameData.instance.carsCategory.Count > 0)
            {
                foreach (var item in ScrGameData.instance.carsCategory)
                {
                    // Every saved entry with a matching name is applied in turn, so if the save
                    // holds duplicate names, the last one wins.
                    if (carsCategory[i].data.name == item.name)
                    {
                        // Replaces the whole entry with a copy so isLock and paint come from the
                        // save; camo, a texture the save does not hold, keeps its configured value.
                        var temp = carsCategory[i].deepCopy();
                        temp.data.isLock = item.isLock;
                        temp.data.paint = item.paint;
                        carsCategory[i] = temp.deepCopy();
                    }
                }
            }
            // Runs after the merge, so the controller gets the saved lock state and paint.
            carsCategory[i].model.GetComponent<ScrCarController>().UpdateData(carsCategory[i].data);
            // ConfirmGarageData hides the cars through this list.
            allCars.Add(carsCategory[i].model);
        }

        carsCategoryGifts = new List<Cars>();
        for (int i = 0; i < carsCategory.Length; i++)
        {
            if (carsCategory[i].data.asGift)
                carsCategoryGifts.Add(carsCategory[i]);
        }

    }

    public void ChooseCar(Vector2 input)
    {
        // The floats are truncated for selection, so (2.7, 1.2) selects model 2, type 1, while
        // selectedCar keeps the raw (2.7, 1.2).
        selectCar((int)input.x, (int)input.y);
        selectedCar = input;
    }

    public void ChooseCarModel(int x)
    {
        // Only stores the index; the car changes on the next ChooseCarType, so the model must be
        // chosen first.
        modelNum = x;
    }

    public void ChooseCarType(int x)
    {
        typeNum = x;
        selectCar(modelNum, typeNum);
        selectedCar = new Vector2(modelNum, typeNum);
    }

    /// <summary>
    /// Matches on the model's GameObject; if nothing matches, nothing changes.
    /// </summary>
    public void selectCarbyObject(GameObject item)
    {
        for (int i = 0; i < carsCategory.Length; i++)
        {
            if (item == carsCategory[i].model.gameObject)
            {
                SelectCarTemp(i);
                return;
            }
        }
    }

    public void selectCar(int model, int type)
    {
        foreach (Cars item in carsCategory)
        {
            // Hides every car and stops its showroom rotation so that only the chosen one stays
            // visible; unlike SelectCarTemp, this path does not check isLock.
            item.model.gameObject.SetActive(false);
            item.model.GetComponent<ScrRotator>().enabled = false;
        }
        modelNum = model;
        typeNum = type;

        carsCategory[model].model.gameObject.SetActive(true);
        carsCategory[model].model.GetComponent<ScrCarController>().Reset();
        currentCar = carsCategory[model].model;
        spincar.target = currentCar;
        // lastSelectedCar is a deep copy that keeps the model, so ShowCurrentCarInGarage finds it
        // by its model.
        lastSelectedCar = carsCategory[model].deepCopy();
        // The camera follows the controller's car transform rather than the model root.
        ScrGuiManager.instance.inGameCamera.GetComponent<ScrCameraController>().target = currentCar.GetComponent<ScrCarController>().car.transform;

        // Records the selection in ScrGameData without calling SaveData.
        ScrGameData.instance.selectedCar = new Vector2(modelNum, typeNum);
        ScrGuiManager.instance.setGarageCarName(carsCategory[modelNum].data.name, carsCategory[modelNum].data.type, carsCategory[modelNum].data.description);
    }

    /// <summary>
    /// Shows the car at index x without hiding the others; a locked car gets the buy prompt with
    /// its price and itemId and leaves lastSelectedCar and the saved selection as they were.
    /// </summary>
    public void SelectCarTemp(int x)
    {
        modelNum = x;
        typeNum = 0;
        currentCar = carsCategory[modelNum].model;
        spincar.target = currentCar;
        ScrGuiManager.instance.inGameCamera.GetComponent<ScrCameraController>().target = currentCar.GetComponent<ScrCarController>().car.transform;
        ScrGuiManager.instance.setGarageCarName(carsCategory[modelNum].data.name, carsCategory[modelNum].data.type, carsCategory[modelNum].data.description);
        if (carsCategory[modelNum].data.isLock)
        {
            ScrGuiManager.instance.GarageBuyOrSelectItem(true, carsCategory[modelNum].data.price.ToString(), carsCategory[modelNum].data.itemId.ToString());
        }
        else
        {
            // Unlocked: the car becomes the committed choice and the game data is saved right
            // away.
            lastSelectedCar = carsCategory[modelNum].deepCopy();
            ScrGameData.instance.selectedCar = new Vector2(modelNum, typeNum);
            ScrGuiManager.instance.GarageBuyOrSelectItem(false," ", " ");
            ScrSaveLoadManager.instance.SaveData(settingSectionsEnum.Gamedata);
        }
    }

    public void SelectCarTempOnUi(int x)
    {

        // Wraps only by a single step: with 5 cars, 4 + 1 becomes 0 and 0 - 1 becomes 4, but 0 + 7
        // also becomes 0, not 2.
        modelNum += x;
        typeNum = 0;
        if (modelNum >= carsCategory.Length)
            modelNum = 0;
        if (modelNum < 0)
            modelNum = carsCategory.Length - 1;

        // Activates the new car without hiding the previous one, so all the showroom cars stay
        // visible.
        carsCategory[modelNum].model.gameObject.SetActive(true);
        currentCar = carsCategory[modelNum].model;
        spincar.target = currentCar;
        // Moves the garage camera to the car's local position.
        ScrGuiManager.instance.garageCamera.GetComponent<ScrGarageCamera>().SetPosition(currentCar.localPosition);
        ScrGuiManager.instance.inGameCamera.GetComponent<ScrCameraController>().target = currentCar.GetComponent<ScrCarController>().car.transform;
        ScrGuiManager.instance.setGarageCarName(carsCategory[modelNum].data.name, carsCategory[modelNum].data.type, carsCategory[modelNum].data.description);
        if (carsCategory[modelNum].data.isLock)
        {
            ScrGuiManager.instance.GarageBuyOrSelectItem(true, carsCategory[modelNum].data.price.ToString(), carsCategory[modelNum].data.itemId.ToString());
        }
        else
        {
            lastSelectedCar = carsCategory[modelNum].deepCopy();
            ScrGameData.instance.selectedCar = new Vector2(modelNum, typeNum);
            ScrGuiManager.instance.GarageBuyOrSelectItem(false, " ", " ");
            ScrSaveLoadManager.instance.SaveData(settingSectionsEnum.Gamedata);
        }
    }

    public void UpdateCurrentCarInGarage(int x)
    {
        // Changes only modelNum and the name label; currentCar and the camera targets stay as they
        // are.
        modelNum = x;
        ScrGuiManager.instance.setGarageCarName(carsCategory[modelNum].data.name, carsCategory[modelNum].data.type, carsCategory[modelNum].data.description);
    }
    /// <summary>
    /// Finds the current car by its model, since lastSelectedCar is always a deep copy.
    /// </summary>
    public void ShowCurrentCarInGarage()
    {
        // Matches by model reference; if no car matches, modelNum is left unchanged.
        for (int i = 0; i < carsCategory.Length; i++)
        {
            if (lastSelectedCar.model == carsCategory[i].model)
            {
                UpdateCurrentCarInGarage(i);
                return;
            }
        }
    }

    public void ConfirmGarageData()
    {
        foreach (Transform item in allCars)
        {
            item.gameObject.SetActive(false);
        }

        // Leaves lastSelectedCar as the only active car, since the loop above hid every model in
        // allCars.
        lastSelectedCar.model.gameObject.SetActive(true);
        lastSelectedCar.model.GetComponent<ScrCarController>().Reset();
        // Turns the controller back on, which CalculateItemsShop turned off for the showroom.
        lastSelectedCar.model.GetComponent<ScrCarController>().enabled = true;
        ScrGuiManager.instance.inGameCamera.GetComponent<ScrCameraController>().target = lastSelectedCar.model.GetComponent<ScrCarController>().car.transform;
        // The label comes from modelNum, which may point to a different car than lastSelectedCar
        // if browsing moved on to a locked car.
        ScrGuiManager.instance.setGarageCarName(carsCategory[modelNum].data.name, carsCategory[modelNum].data.type, carsCategory[modelNum].data.description);

    }

    public void SetColor(Color color)
    {
        // Locked cars can't be painted; the call returns without saving.
        if (carsCategory[modelNum].data.isLock)
            return;

        Material mat = carsCategory[modelNum].model.GetComponent<ScrCarController>().bodyMat;
        mat.color = color;

        Texture defTex = carsCategory[modelNum].model.GetComponent<ScrCarController>().defaultBodyTex;
        // Puts the default texture back so that the plain colour replaces any camo pattern.
        mat.SetTexture("_MainTex", defTex);
        carsCategory[modelNum].data.paint = color;
        carsCategory[modelNum].data.camo = defTex;
        SaveCharactersData();
    }

    public void SetTexture(Texture tex)
    {
        if (carsCategory[modelNum].data.isLock)
            return;

        Material mat = carsCategory[modelNum].model.GetComponent<ScrCarController>().bodyMat;
        mat.SetTexture("_MainTex", tex);
        // Sets white so the texture shows untinted, and white is what gets stored as paint.
        mat.color = Color.white;
        carsCategory[modelNum].data.paint = mat.color;
        carsCategory[modelNum].data.camo = tex;
        SaveCharactersData();
    }

    public void SaveCharactersData()
    {
        // Replaces the whole saved list with deepCopy results in carsCategory order, and then
        // saves.
        ScrGameData.instance.carsCategory = new List<CarsData>();
        foreach (Cars item in carsCategory)
        {
            ScrGameData.instance.carsCategory.Add(item.data.deepCopy());
        }
        ScrSaveLoadManager.instance.SaveData(settingSectionsEnum.Gamedata);
    }

    public void LoadCharacterData()
    {
        foreach (Cars item in carsCategory)
        {
            // Applies each car's stored paint and camo texture to its body material.
            item.model.GetComponent<ScrCarController>().bodyMat.color = item.data.paint;
            item.model.GetComponent<ScrCarController>().bodyMat.SetTexture("_MainTex", item.data.camo);
        }
    }

    public void ChekGarageShopData()
    {

        // A car is unlocked when the Soomla inventory shows a positive balance for its itemId;
        // this never locks a car again, and it neither saves nor changes the lock markers.
        for (int i = 0; i < carsCategory.Length; i++)
        {
            if (StoreInventory.GetItemBalance(carsCategory[i].data.itemId) > 0)
                carsCategory[i].data.isLock = false;
        }

    }

    public void OpenCar(string name)
    {
        for (int i = 0; i < carsCategory.Length; i++)
        {
            // Each entry whose itemId matches is unlocked, counted, has its markers switched, and
            // is selected through SelectCarTemp, which now takes the unlocked branch and saves the
            // selection.
            if (name == carsCategory[i].data.itemId)
            {
                carsCategory[i].data.isLock = false;
                openedCarsNum += 1;
                carsCategory[i].model.GetComponent<ScrCarController>().carOpen.SetActive(true);
                carsCategory[i].model.GetComponent<ScrCarController>().carLock.SetActive(false);
                SelectCarTemp(i);
            }
        }

        // The counter display is updated and the data saved even when no itemId matched.
        ScrGuiManager.instance.SetGarageOpenedItems(openedCarsNum, allCarsNum);
        SaveCharactersData();
    }

    public void CalculateItemsShop()
    {
        // Counted again from zero on each call, so repeated calls give the same total.
        openedCarsNum = 0;
        foreach (Cars item in carsCategory)
        {
            item.model.gameObject.SetActive(true);
            // Every car goes to the world origin with no rotation.
            item.model.position = Vector3.zero;
            item.model.localRotation = Quaternion.identity;
            // The colliders are off and the rigidbody is kinematic, so cars overlapping at the
            // origin neither collide nor move under physics.
            item.model.GetComponent<ScrCarController>().colisionColl.enabled = false;
            item.model.GetComponent<ScrCarController>().InitializerColl.enabled = false;
            item.model.GetComponent<ScrCarController>().AiGenColl.enabled = false;
            item.model.GetComponent<ScrCarController>().rb.isKinematic = true;

            item.model.GetComponent<ScrCarController>().rightDecal.gameObject.SetActive(false);
            item.model.GetComponent<ScrCarController>().leftDecal.gameObject.SetActive(false);
            item.model.GetComponent<ScrCarController>().enabled = false;
            item.model.GetComponent<ScrCarController>().particleController.ActiveParticle(1f);
            // Unlocked cars show the open marker and count toward openedCarsNum; locked cars show
            // the lock marker.
            if (!item.data.isLock)
            {
                openedCarsNum += 1;
                item.model.GetComponent<ScrCarController>().carOpen.SetActive(true);
                item.model.GetComponent<ScrCarController>().carLock.SetActive(false);
            }
            else
            {
                item.model.GetComponent<ScrCarController>().carOpen.SetActive(false);
                item.model.GetComponent<ScrCarController>().carLock.SetActive(true);
            }

            item.model.GetComponent<ScrRotator>().enabled = true;
            item.model.GetComponent<ScrCarController>().rb.isKinematic = true;

        }
        allCarsNum = carsCategory.Length;
        ScrGuiManager.instance.SetGarageOpenedItems(openedCarsNum, allCarsNum);
    }

    public void ControlSelectedCar(int axis)
    {

        // Codes: 1 presses right, -1 releases right, 2 presses left, -2 releases left; any other
        // value does nothing.
        if (axis == 1)
        {
            // SendMessage calls the method of that name on the model's components; by default
            // Unity logs an error if none has one.
            lastSelectedCar.model.SendMessage("Right");
            // Only presses are counted here; Reset clears the counts.
            rightMove += 1;
        }
        if (axis == -1)
            lastSelectedCar.model.SendMessage("DeactivateRight");

        if (axis == 2)
        {
            lastSelectedCar.model.SendMessage("Left");
            leftMove += 1;
        }
        if (axis == -2)
            lastSelectedCar.model.SendMessage("DeactivateLeft");
    }

    public int lastModelNum;
    public int rightMove;
    public int leftMove;
    /// <summary>
    /// Clears only the press counters; Unity also calls a MonoBehaviour's Reset when the component
    /// is added or reset in the editor.
    /// </summary>
    public void Reset()
    {
        rightMove = 0;
        leftMove = 0;
    }
}
