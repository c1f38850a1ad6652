/*
 * Runs a scripted tutorial as a list of steps. TutorialController moves through the states one at
 * a time. Each TutorialState subscribes to the game events that match its type and counts count
 * down as matching events arrive. At zero it unsubscribes, hands a completion message to
 * TutorialMessage and raises OnStateCompleted, which advances the controller. ObjectHighlight puts
 * a rotating bubble on UI elements or a HighlightScript on scene objects, while the controller
 * rescans for matching objects around the player once a second when a state asks for it. After the
 * last state the closing messages are passed on and the controller disables itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Tutorial
{
    public class TutorialController : MonoBehaviour
    {
        public TutorialMessage messager;

        /// <summary>
        /// Index of the active state; Init starts the tutorial at whatever value this holds.
        /// </summary>
        public int current_state;

        public List<TutorialState> states;

        public Transform Player;

        /// <summary>
        /// Highlights made by the periodic scan; created on the first scan request and emptied on
        /// each rescan or stop.
        /// </summary>
        List<ObjectHighlight> objects_to_highlight;

        /// <summary>
        /// Must run only once, because each call adds the handlers again and one completion would
        /// then advance several states.
        /// </summary>
        public void Init()
        {
            messager.Init();
            // Decremented here because NextStateWithMessage increments it first, so the tutorial
            // begins at the stored index with its message shown.
            current_state--;
            foreach (TutorialState state in states)
            {
                state.OnStateCompleted += NextStateWithMessage;

                // Each progress handler updates its own state's message. The message shows the
                // remaining count by replacing the max_count text with the current count, so this
                // only works while the message contains max_count as written.
                state.OnProgress += () => {
                    messager.AddAction(() => {
                        if(state.message.Contains(state.max_count.ToString()))
                            messager.SwapText(state.message.Replace(state.max_count.ToString(), state.count.ToString()));
                    });
                };
            }
            NextStateWithMessage();
        }

        /// <summary>
        /// Advances, then, if a state remains, shows its message; passing count makes ShowMessage
        /// leave the text and count unchanged.
        /// </summary>
        [ContextMenu("next")]
        public void NextStateWithMessage()
        {
            NextState();

            if (current_state >= states.Count)
                return;

            states[current_state].ShowMessage(states[current_state].count);
        }
        /// <summary>
        /// Past the last state it hands messager six actions (hide, show, wait 3 s, swap text, wait
        /// 4 s, hide) and disables this object.
        /// </summary>
        private void NextState()
        {
            current_state++;
            if (current_state >= states.Count)
            {
                messager.AddAction(() => { messager.Hide(); });
                messager.AddAction(() => { messager.Show(null, "Tutorial completed!"); });
                messager.AddAction(() => { messager.Wait(3f); });
                messager.AddAction(() => { messager.SwapText("Survive at island! Good luck!"); });
                messager.AddAction(() => { messager.Wait(4f); });
                messager.AddAction(() => { messager.Hide();});
                gameObject.SetActive(false);
                return;
            }

            // Callbacks are assigned before StartState because StartState may invoke
            // HighlightObjectsOnSceneAroundPlayer straight away.
            states[current_state].HighlightObjectsOnSceneAroundPlayer = (int id) => { StartHighlightObjectsOnSceneAroundPlayer(id); };
            states[current_state].StopHighlightObjectsOnSceneAroundPlayer = () => { StopHighlightObjectsOnSceneAroundPlayer(); };
            states[current_state].StartState();
        }

        /// <summary>
        /// Started by name so that StopCoroutine with the same string can end it; id is passed as
        /// the coroutine's single argument.
        /// </summary>
        private void StartHighlightObjectsOnSceneAroundPlayer(int id)
        {
            if (objects_to_highlight == null) objects_to_highlight = new List<ObjectHighlight>();
            StartCoroutine("HighlightingObjectsOnSceneAroundPlayer", id);
        }

        /// <summary>
        /// Stops the scan and removes every scene highlight it made; if no scan ever ran there is
        /// no list to clear.
        /// </summary>
        private void StopHighlightObjectsOnSceneAroundPlayer()
        {
            StopCoroutine("HighlightingObjectsOnSceneAroundPlayer");
            if (objects_to_highlight == null) return;
            foreach (ObjectHighlight i in objects_to_highlight)
            {
                i.UnHighlight();
            }
            objects_to_highlight.Clear();
        }

        /// <summary>
        /// Runs every frame but rescans at most once per second: clears the old highlights, then
        /// highlights each InteractableObject with the given ID within 80 units of the player.
        /// nowTime starts at -3, so Time.time + 3 exceeds 1 and the first pass runs at once.
        /// </summary>
        private IEnumerator HighlightingObjectsOnSceneAroundPlayer(int id)
        {
            WaitForEndOfFrame wait_for_new_object = new WaitForEndOfFrame();
            float nowTime = -3;
            while (true)
            {
                if(Time.time - nowTime > 1f)
                {
                    nowTime = Time.time;
                    foreach (ObjectHighlight i in objects_to_highlight)
                    {
                        i.UnHighlight();
                    }
                    objects_to_highlight.Clear();
                    List<InteractableObject> templist = Physics.SphereCastAll(Player.position, 80, Vector3.forward, 0f).Select(i => i.transform.GetComponent<InteractableObject>()).Where(x => x != null && x.ID == id).ToList();
                    foreach (InteractableObject i in templist)
                    {
                        ObjectHighlight new_object = new ObjectHighlight { object_to_highlight = i.gameObject, is_2d = false };
                        objects_to_highlight.Add(new_object);
                        new_object.Highlight();
                    }
                }
                yield return wait_for_new_object;
            }
        }

    }

    /// <summary>
    /// One tutorial step as set up in the Inspector: message text, type, target item id and how
    /// many matching events are needed.
    /// </summary>
    [Serializable]
    public class TutorialState
    {
        /// <summary>
        /// Raised after each counted event that does not finish the state; the controller uses it
        /// to rewrite the count shown.
        /// </summary>
        public Action OnProgress;

        public string message;
        public int id;
        public List<ObjectHighlight> objects_to_highlight;
        public Action OnStateCompleted;
        public TutorType type;
        public int item_to_complete;
        public int count;
        /// <summary>
        /// Count when StartState ran. The controller replaces every occurrence of this number in
        /// the message with the remaining count, so with max_count 3 and count 2 each "3" becomes
        /// "2".
        /// </summary>
        [HideInInspector]
        public int max_count;

        public Action<int> HighlightObjectsOnSceneAroundPlayer;
        public Action StopHighlightObjectsOnSceneAroundPlayer;

        /// <summary>
        /// Records the starting count, highlights the configured objects and subscribes the checks
        /// for this type. FinishState removes the same subscriptions, so each block here must stay
        /// matched by one there.
        /// </summary>
        public void StartState()
        {
            max_count = count;
            foreach (ObjectHighlight i in objects_to_highlight)
            {
                i.Highlight();
            }

            // These types need HighlightObjectsOnSceneAroundPlayer assigned, as the controller
            // does just before calling StartState.
            if (type == TutorType.Consume || type == TutorType.Eqip || type == TutorType.Gather || type == TutorType.Inspect || type == TutorType.Sleep)
                HighlightObjectsOnSceneAroundPlayer.Invoke(item_to_complete);

            if (type == TutorType.Kill)
                SpawnTutorialWolf();

            // Objects built with the target ID while the state runs get highlighted as well.
            if (type == TutorType.Inspect || type == TutorType.Eqip || type == TutorType.Inspect || type == TutorType.Sleep)
                MainController.Instance.io_collection.OnBuild += HighlightNewObject;

            if (type == TutorType.Craft)
            {
                // An already open menu raises no OnOpen, so its card is highlighted now.
                if (MainController.Instance.craft_menu.Opened)
                    HighlightCraftCard(MainController.Instance.craft_menu);
                MainController.Instance.craft_menu.OnOpen += HighlightCraftCard;
                MainController.Instance.craft_menu.OnClose += UnHighlightCraftCard;
            }

            if (type == TutorType.Eqip || type == TutorType.Consume || type == TutorType.Build)
            {
                // Highlights the matching backpack slots now and again each time the backpack
                // contents change.
                HighlightBackpackSlot(MainController.Instance.player.backpack);
                MainController.Instance.player.backpack.OnValueChanged += HighlightBackpackSlot;
            }

            if (type == TutorType.Eqip || type == TutorType.Consume)
            {
                MainController.Instance.player.backpack.OnButtonActivated += HighlightBackpackButton;
                MainController.Instance.player.backpack.OnButtonHide += UnHighlightBackpackButton;
            }

            if (type == TutorType.Inspect)
            {
                // An Inspect state progresses on items added to the backpack.
                MainController.Instance.player.backpack.OnAdd += CheckProgressCompare;
            }

            if (type == TutorType.Craft)
            {
                MainController.Instance.craft_menu.OnCraft += CheckProgressCraft;
            }

            if (type == TutorType.Eqip)
            {
                MainController.Instance.player.OnEqip += CheckProgressCompare;
            }

            if (type == TutorType.Gather)
            {
                MainController.Instance.OnGather += CheckProgressCompare;
            }

            if (type == TutorType.Build)
            {
                MainController.Instance.io_collection.OnBuild += CheckProgressCompareIO;
            }

            if (type == TutorType.Consume)
            {
                MainController.Instance.player.OnConsume += CheckProgressCompare;
            }

            if (type == TutorType.Kill)
            {
                MainController.Instance.player.OnKill += CheckProgressCompare;
            }

            if (type == TutorType.Sleep)
            {
                // A Sleep state ends on the first OnSleep, whatever count holds.
                MainController.Instance.OnSleep += FinishState;
            }
        }

        /// <summary>
        /// Replaces every occurrence of the current count's digits in message with value and stores
        /// value as count; message itself is untouched. The icon comes from the crafted item's info
        /// for Craft states, from item_to_complete when positive, and is null otherwise.
        /// </summary>
        public void ShowMessage(int value)
        {
            string msg = message.Replace(count.ToString(), value.ToString());
            count = value;
            if (type == TutorType.Craft)
            {
                TutorialMessage.Instance.AddAction(() => { TutorialMessage.Instance.Show(IOCollection.GetInfo(IOCollection.GetRecipe(item_to_complete).result_item_id).icon, msg); });
            }
            else if(item_to_complete > 0)
            {
                TutorialMessage.Instance.AddAction(() => { TutorialMessage.Instance.Show(IOCollection.GetInfo(item_to_complete).icon, msg); });
            }
            else
            {
                TutorialMessage.Instance.AddAction(() => { TutorialMessage.Instance.Show(null, msg); });
            }
        }

        /// <summary>
        /// Tears down what StartState set up, then raises OnStateCompleted last, so the next state
        /// starts only after this one is cleaned up. Removing FinishState from OnSleep while
        /// OnSleep is calling it is fine, since a delegate invokes the list it held when called.
        /// </summary>
        public void FinishState()
        {
            if (type == TutorType.Inspect || type == TutorType.Eqip || type == TutorType.Inspect || type == TutorType.Sleep)
                MainController.Instance.io_collection.OnBuild -= HighlightNewObject;

            if (type == TutorType.Craft)
            {
                MainController.Instance.craft_menu.OnOpen -= HighlightCraftCard;
                MainController.Instance.craft_menu.OnClose -= UnHighlightCraftCard;
            }

            if (type == TutorType.Eqip || type == TutorType.Consume || type == TutorType.Build)
                MainController.Instance.player.backpack.OnValueChanged -= HighlightBackpackSlot;

            if (type == TutorType.Eqip || type == TutorType.Consume)
            {
                MainController.Instance.player.backpack.OnButtonActivated -= HighlightBackpackButton;
                MainController.Instance.player.backpack.OnButtonHide -= UnHighlightBackpackButton;
            }
            if (type == TutorType.Inspect)
            {
                MainController.Instance.player.backpack.OnAdd -= CheckProgressCompare;
            }

            if (type == TutorType.Craft)
            {
                MainController.Instance.craft_menu.OnCraft -= CheckProgressCraft;
            }

            if (type == TutorType.Eqip)
            {
                MainController.Instance.player.OnEqip -= CheckProgressCompare;
            }

            if (type == TutorType.Gather)
            {
                MainController.Instance.OnGather -= CheckProgressCompare;
            }

            if (type == TutorType.Build)
            {
                MainController.Instance.io_collection.OnBuild -= CheckProgressCompareIO;
            }

            if (type == TutorType.Consume)
            {
                MainController.Instance.player.OnConsume -= CheckProgressCompare;
            }

            if (type == TutorType.Kill)
            {
                MainController.Instance.player.OnKill -= CheckProgressCompare;
            }

            if (type == TutorType.Sleep)
            {
                MainController.Instance.OnSleep -= FinishState;
            }

            TutorialMessage.Instance.AddAction(() => { TutorialMessage.Instance.SwapText("Completed!", null); });
            TutorialMessage.Instance.AddAction(() => { TutorialMessage.Instance.Hide(); });

            // Needs StopHighlightObjectsOnSceneAroundPlayer assigned, which NextState does for
            // every state it starts.
            StopHighlightObjectsOnSceneAroundPlayer.Invoke();

            foreach (ObjectHighlight i in objects_to_highlight)
            {
                i.UnHighlight();
            }

            OnStateCompleted?.Invoke();
        }

        /// <summary>
        /// Counts an event whose id matches, or any event when item_to_complete is zero or
        /// negative. With count 3, the first two matches raise OnProgress and the third finishes
        /// the state.
        /// </summary>
        private void CheckProgressCompare(int id)
        {
            if (item_to_complete == id || item_to_complete <= 0)
            {
                if (--count <= 0)
                {
                    FinishState();
                }
                else
                {
                    OnProgress?.Invoke();
                }
            }
        }
        /// <summary>
        /// Build progress compares against the built object's ID and has no any-item case.
        /// </summary>
        private void CheckProgressCompareIO(InteractableObject io)
        {
            if (item_to_complete == io.ID)
            {
                if (--count <= 0)
                {
                    FinishState();
                }
                else
                {
                    OnProgress?.Invoke();
                }
            }
        }
        /// <summary>
        /// Compares against the recipe ID, so for Craft states item_to_complete holds a recipe ID,
        /// as ShowMessage and HighlightCraftCard also expect.
        /// </summary>
        private void CheckProgressCraft(CraftRecipe recipe)
        {
            if (item_to_complete == recipe.ID)
            {
                if (--count <= 0)
                {
                    FinishState();
                }
                else
                {
                    OnProgress?.Invoke();
                }
            }
        }

        private void HighlightObjectsOnScene(int id)
        {
            InteractableObject[] founded = MonoBehaviour.FindObjectsOfType<InteractableObject>();
            foreach(InteractableObject i in founded)
            {
                if(i.ID == item_to_complete)
                {
                    HighlightNewObject(i);
                }
            }
        }

        /// <summary>
        /// Only objects with the target ID are highlighted; adding the entry to the list lets
        /// FinishState remove it.
        /// </summary>
        private void HighlightNewObject(InteractableObject sender)
        {
            if (sender.ID != item_to_complete) return;
            ObjectHighlight new_object = new ObjectHighlight { object_to_highlight = sender.gameObject, is_2d = false };
            objects_to_highlight.Add(new_object);
            new_object.Highlight();
        }

        /// <summary>
        /// Removes the bubble from a backpack action button as the button hides.
        /// </summary>
        private void UnHighlightBackpackButton(ContainerActionButton sender)
        {
            BubbleHighlight b = sender.gameObject.GetComponent<BubbleHighlight>();
            if (b != null)
            {
                b.Destroy();
            }
        }
        /// <summary>
        /// The button matching this state's type gets a bubble moved under the button's parent as
        /// its first child, so it renders behind the button rather than inside it. Any other button
        /// loses a bubble it already had.
        /// </summary>
        private void HighlightBackpackButton(ContainerActionButton sender)
        {
            BubbleHighlight b = sender.gameObject.GetComponent<BubbleHighlight>();
            if ((sender.action_name == "Consume" && type == TutorType.Consume) ||  (sender.action_name == "Eqip" && type == TutorType.Eqip))
            {
                ObjectHighlight new_object = new ObjectHighlight { object_to_highlight = sender.gameObject, is_2d = true };
                new_object.Highlight();
                b = new_object.object_to_highlight.GetComponent<BubbleHighlight>();
                b.bubble.SetParent(sender.transform.parent);
                b.bubble.SetAsFirstSibling();
                objects_to_highlight.Add(new_object);
            }
            else if (b != null)
            {
                b.Destroy();
            }
        }

        /// <summary>
        /// Collects the bubbles already under the container before adding new ones, then destroys
        /// only those, so each change swaps the old slot highlights for fresh ones on slots whose
        /// io equals item_to_complete.
        /// </summary>
        private void HighlightBackpackSlot(Container sender)
        {
            var col = sender.GetContainerSlots();
            var temp_l = sender.GetComponentsInChildren<BubbleHighlight>();
            for (int i = 0; i < col.Length; i++)
            {
                // The bubble goes on the icon's parent object, not on the icon.
                var temp = col[i].icon.transform.parent;
                if (col[i].io != item_to_complete)
                    continue;
                ObjectHighlight new_object = new ObjectHighlight { object_to_highlight = temp.gameObject, is_2d = true };
                new_object.Highlight();
                objects_to_highlight.Add(new_object);
            }

            for (int i = 0; i < temp_l.Length; i++)
            {
                temp_l[i].Destroy();
            }
        }

        /// <summary>
        /// sender must be a CraftMenu, since these handlers are subscribed only to craft_menu.
        /// Returns without a highlight when the menu has no card for the recipe, and otherwise
        /// shifts the bubble 55 units left and makes it the first child.
        /// </summary>
        private void HighlightCraftCard(OwerlayWindow sender)
        {
            CraftCard cc = (sender as CraftMenu).GetCardWithRecipeID(item_to_complete);
            if (cc == null)
                return;
            ObjectHighlight new_object = new ObjectHighlight { is_2d = true, object_to_highlight = cc.gameObject };
            new_object.Highlight();

            RectTransform t = new_object.object_to_highlight.GetComponent<BubbleHighlight>().bubble as RectTransform;
            t.anchoredPosition -= Vector2.right * 55f;
            t.SetSiblingIndex(0);
            objects_to_highlight.Add(new_object);
        }
        /// <summary>
        /// Drops the first list entry that is null or points at the card, then destroys the card's
        /// BubbleHighlight, whose OnDestroy also removes the rotating image.
        /// </summary>
        private void UnHighlightCraftCard(OwerlayWindow sender)
        {
            CraftCard cc = (sender as CraftMenu).GetCardWithRecipeID(item_to_complete);
            if (cc == null)
                return;
            BubbleHighlight b = cc.GetComponent<BubbleHighlight>();
            if(b == null)
                return;

            for(int i = 0; i < objects_to_highlight.Count; i++)
            {
                if (objects_to_highlight[i] == null || objects_to_highlight[i].object_to_highlight == b.gameObject)
                {
                    objects_to_highlight.RemoveAt(i);
                    break;
                }
            }

            if (b != null)
            {
                MonoBehaviour.Destroy(b);
            }
        }

        /// <summary>
        /// Spawns a weakened wolf for Kill states from the Resources prefab, 10 units along world
        /// -Z from the player. It has unlimited target range, 5 HP, 2 attack damage and 0.7 scale.
        /// </summary>
        private void SpawnTutorialWolf()
        {
            GameObject en = Resources.Load<GameObject>("Enemies/Wolf");
            Enemy e = GameObject.Instantiate(en).GetComponent<Enemy>();
            e.Init(MainController.Instance.player.transform);
            e.target_find_distance = float.PositiveInfinity;
            e.transform.position = MainController.Instance.player.transform.position + Vector3.back * 10f;
            e.BehaviourActivated = true;
            e.transform.localScale *= 0.7f;
            e.attack_damage = 2f;
            e.max_hp = 5f;
            e.current_hp = 5f;
            e.GetComponentInChildren<NPCDestructor>(true).block_invisible = false;
            e.Visible = true;
            e.Name = Translator.Translate("Small wolf");
        }
    }
    /// <summary>
    /// Pairs a target with the highlight component it added; UnHighlight removes only that
    /// component, so Highlight must run first.
    /// </summary>
    [Serializable]
    public class ObjectHighlight
    {
        public GameObject object_to_highlight;
        public bool is_2d;

        private MonoBehaviour effect;

        /// <summary>
        /// UI targets get a rotating BubbleHighlight; scene objects get a green HighlightScript
        /// with fixed settings.
        /// </summary>
        public void Highlight()
        {
            if (is_2d)
            {
                BubbleHighlight h = object_to_highlight.AddComponent<BubbleHighlight>();
                effect = h;
                h.Draw();
            }
            else
            {
                HighlightScript h = object_to_highlight.AddComponent<HighlightScript>();
                effect = h;
                h.my_color = Color.green;
                h.min_value = 8f;
                h.max_value = 11f;
                h.anti_speed = 200;
                h.Draw();
            }
        }

        /// <summary>
        /// Bubbles are removed with Destroy, which takes effect at the end of the frame, while
        /// scene highlights use DestroyImmediate and are gone at once.
        /// </summary>
        public void UnHighlight()
        {
            if (effect != null)
            {
                if (is_2d)
                    MonoBehaviour.Destroy(effect);
                else
                    MonoBehaviour.DestroyImmediate(effect);
            }
        }
    }
}
