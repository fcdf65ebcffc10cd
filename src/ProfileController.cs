/*
 * Lists the save profiles from SecurePlayerPrefs as instantiated buttons in a grid, and handles
 * picking, switching, creating and deleting them. Pressing a profile button only records
 * selectedProfile; the Select, Delete and Create handlers act on that name and then rebuild the
 * list. The list is always rebuilt from scratch, and the highlight follows the active save
 * (saveFileName), not the pending selection. The panels are toggled with NGUITools.SetActive and
 * are all closed by the cancel handler.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ProfileController : MonoBehaviour
{   
    public GameObject profileItemPref;
    public GameObject profileGrid;
    public GameObject createProfilePanel;
    public GameObject deleteProfilePanel;
    public GameObject errorDeletePanel;
    public UILabel newProfile;
    public UILabel deleteProfile;
    public Color selectedProfileColor;

    private List<GameObject> profileItems;
    private string selectedProfile;

    void Start()
    {
        RefreshProfileList();
    }

    void Update()
    {
    }

    /// <summary>
    /// OnEnable runs before Start on the first activation, so the list is built twice then; later
    /// re-enables reload selectedProfile and rebuild the list once.
    /// </summary>
    void OnEnable()
    {
        selectedProfile = SecurePlayerPrefs.SelectedProfile;
        RefreshProfileList();
    }

    void RefreshProfileList()
    {
        int index = 1;

        if (profileItems != null)
        {
            foreach (GameObject go in profileItems)
            {
                if (go != null)
                {
                    // Unity's Destroy takes effect only at the end of the frame, so detaching each
                    // item first keeps the old items out of the grid's Reposition call below.
                    go.transform.parent = null;
                    GameObject.Destroy(go);
                }
            }
        }

        profileItems = new List<GameObject>();
        IEnumerable profiles = SecurePlayerPrefs.GetProfiles();

        foreach (string profile in profiles)
        {
            var ProfileItem = GameObject.Instantiate(profileItemPref) as GameObject;
            var controller = ProfileItem.GetComponent<ProfileButton>();
            controller.ProfileName = profile;
            ProfileItem.GetComponent<ButtonPress>().MenuControllerObject = gameObject;

            ProfileItem.transform.parent = profileGrid.transform;
            // Item names get a running prefix starting at 1; for example, a profile "Default"
            // first in the list becomes "1_Default".
            ProfileItem.name = (index++) + "_" + profile;
            ProfileItem.transform.position = Vector3.zero;
            profileItems.Add(ProfileItem);
        } 

        // Reposition runs after all items are parented, so it lays them out in a single pass.
        profileGrid.GetComponent<UIGrid>().Reposition();

        foreach (GameObject item in profileItems)
        {
            if (item != null)
            {
                item.GetComponent<UILabel>().MakePixelPerfect();
                // Highlights the active save file, which can differ from selectedProfile after
                // another profile button has been pressed.
                if (item.GetComponent<ProfileButton>().ProfileName.Equals(SecurePlayerPrefs.saveFileName))
                {
                    item.GetComponent<ProfileButton>().Selected(true);
                    item.GetComponent<UILabel>().color = selectedProfileColor;
                }

                BoxCollider col = item.GetComponent<BoxCollider>();

                if (col != null)
                {
                    // Items are new instances on each refresh, so this 50-unit z shift is applied
                    // once per item and does not accumulate.
                    col.center = col.center + new Vector3(0, 0, -50f);
                }
            }
            else
            {
                Debug.Log("Something went wrong, profile item is null");
            }
        }
    }

    public void OnProfileButtonPressed(GameObject button)
    {
        // Records the choice without switching profiles; all buttons are deselected first so only
        // the pressed one stays marked.
        ProfileButton profileButton = button.GetComponent<ProfileButton>();
        selectedProfile = profileButton.ProfileName;

        foreach (GameObject item in profileItems)
        {
            if (item != null)
            {
                item.GetComponent<ProfileButton>().Selected(false);
            }
        }

        profileButton.Selected(true);
    }

    public void OnSelectButtonPressed()
    {
        if (!String.IsNullOrEmpty(selectedProfile))
        {
            // The list is refreshed after ChangeProfile so the highlight moves to the new active
            // save, and ReleaseTempFile is called last.
            SecurePlayerPrefs.ChangeProfile(selectedProfile);
            RefreshProfileList();
            SecurePlayerPrefs.ReleaseTempFile();
        }
    }

    public void OnDeleteProfileButtonPressed()
    {
        // The active profile cannot be deleted; choosing it shows the error panel instead of the
        // confirmation.
        if (!SecurePlayerPrefs.saveFileName.Equals(selectedProfile))
        {
            NGUITools.SetActive(deleteProfilePanel, true);
            deleteProfile.text = "Delete profile '" + selectedProfile + "' ?";
        }
        else
        {
            NGUITools.SetActive(errorDeletePanel, true);
        }
    }

    public void OnDeleteProfile()
    {
        if (!String.IsNullOrEmpty(selectedProfile))
        {
            // Only a successful delete resets the selection to SecurePlayerPrefs.SelectedProfile
            // and rebuilds the list. The panel closes either way, including when nothing was
            // selected.
            if (SecurePlayerPrefs.DeleteProfile(selectedProfile))
            {
                selectedProfile = SecurePlayerPrefs.SelectedProfile;
                RefreshProfileList();
            }
        }

        NGUITools.SetActive(deleteProfilePanel, false);
    }

    public void OnNewProfileButtonPressed()
    {
        NGUITools.SetActive(createProfilePanel, true);
    }

    public void OnCancelButtonPressed()
    {
        NGUITools.SetActive(createProfilePanel, false);
        NGUITools.SetActive(deleteProfilePanel, false);
        NGUITools.SetActive(errorDeletePanel, false);
    }

    public void OnCreateButtonPressed()
    {
        // CheckName returns the text unchanged, so selectedProfile below is set to exactly the
        // created name.
        if (SecurePlayerPrefs.CreateProfile(CheckName(newProfile.text))) 
        {
            NGUITools.SetActive(createProfilePanel, false);
            selectedProfile = newProfile.text;
            RefreshProfileList();
            // A newly created profile gets difficulty 1 and openLevelTUT 3 before
            // SaveGameManager.CheckDefaults runs.
            Game.difficulty = 1;
            Game.openLevelTUT = 3;
            SaveGameManager.CheckDefaults();
        }
    }

    public string CheckName(string name)
    {
        return name;
    }
}
