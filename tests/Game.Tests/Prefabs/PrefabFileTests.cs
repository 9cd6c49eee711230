using System.IO;
using System.IO.Compression;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests.Prefabs
{
    /// <summary>Prefab files as the engine stand-in loads them: templates, copies, blanks and persistent listeners.</summary>
    [Collection("EngineLoop")]
    public class PrefabFileTests
    {
        public PrefabFileTests()
        {
            PrefabRoot.Use();
        }

        private static bool Under(Component c, GameObject root)
        {
            return c != null && c.transform.IsChildOf(root.transform);
        }

        /// <summary>
        /// UI011 from its file: the template stays out of the scene; its copy's references, those
        /// inside the CentralMsg struct too, point into the copy.
        /// </summary>
        [Fact]
        public void CopyReferencesPointIntoTheCopy()
        {
            GameObject template = Resources.Load<GameObject>("UI/UI011");
            Assert.Same(template, Resources.Load("UI/UI011"));
            Assert.False(template.activeInHierarchy);
            UI011_Battle source = template.GetComponent<UI011_Battle>();

            GameObject copy = Object.Instantiate(template);
            UI011_Battle screen = copy.GetComponent<UI011_Battle>();
            Assert.True(copy.activeInHierarchy);
            Assert.Equal("BattleText", screen.BattleTextObj.name);
            Assert.True(Under(screen.BattleTextObj.transform, copy));
            Assert.True(Under(screen.CentralMsg.Msg, copy));
            Assert.False(Under(source.CentralMsg.Msg, copy));
            Object.Destroy(copy);
            PrefabRoot.Frames(1);
        }

        /// <summary>
        /// The blank rule: an unset Button gets an Image as its graphic and a Text child; arrays take
        /// the file's length, else the code's initializer; value arrays come from the file.
        /// </summary>
        [Fact]
        public void UnsetFieldsGetBlankPlaceholders()
        {
            UI103_ChatRoom chat = Resources.Load<GameObject>("UI/UI103").GetComponent<UI103_ChatRoom>();
            Assert.Equal(6, chat.showTextBoxAy.Length);
            Assert.Equal(8, chat.selBGAy.Length);
            Assert.Equal("selBGAy_7", chat.selBGAy[7].name);
            Button send = chat.btnInput;
            Assert.Same(send.GetComponent<Image>(), send.image);
            Assert.NotNull(send.transform.Find("Text").GetComponent<Text>());

            UI102_CreateRole create = Resources.Load<GameObject>("UI/UI102").GetComponent<UI102_CreateRole>();
            Assert.Equal(new uint[] { 29101, 29102, 29103, 29104 }, create.PetInfoTxtIdAy);
            Assert.Equal("PlayerName", create.PlayerName.name);
            Assert.NotNull(create.PlayerName.textComponent);
        }

        /// <summary>
        /// The account SDK from its file: Init holds its settings; a tap on the start panel's id-login
        /// button reaches S_G01.Click_IdLogin through its persistent listener.
        /// </summary>
        [Fact]
        public void TapReachesTheBoundMethod()
        {
            GameObject sdk = Object.Instantiate(Resources.Load<GameObject>("SDK/Init"));
            Init init = sdk.GetComponent<Init>();
            Assert.Same(init, SDK_Data.mInit);
            Assert.Equal("10001", init.GameID);
            Assert.Equal(0, init.TestVersion);
            init.UI_Root.SetActive(true);
            init.Open_UI_Start();
            Button idLogin = init.UI_Start.transform.Find("Btn_IdLogin").GetComponent<Button>();
            Assert.Equal(1, idLogin.onClick.GetPersistentEventCount());
            Assert.Equal("Click_IdLogin", idLogin.onClick.GetPersistentMethodName(0));
            Assert.Same(init.UI_Start.GetComponent<S_G01>(), idLogin.onClick.GetPersistentTarget(0));

            idLogin.OnPointerClick(new PointerEventData(null));
            Assert.True(init.UI_IdLogin.activeSelf);
            Assert.False(init.UI_Start.activeSelf);
            Object.Destroy(sdk);
            PrefabRoot.Frames(1);
        }

        /// <summary>
        /// A bound button keeps its prefab listener: TouchEvent wires only buttons with no persistent
        /// one; a listener switched off no longer runs.
        /// </summary>
        [Fact]
        public void PersistentListenersAnswerTheirCountAndState()
        {
            GameObject copy = Object.Instantiate(Resources.Load<GameObject>("UI/UI116"));
            UI116_SelectItemByTwoRow screen = copy.GetComponent<UI116_SelectItemByTwoRow>();
            TouchEvent touch = new TouchEvent();
            touch.SetBtnEvent(screen.Btn_Return, go => { });
            Assert.Null(touch.OnClick);
            touch.SetBtnEvent(screen.Text_Title.gameObject.AddComponent<Button>(), go => { });
            Assert.NotNull(touch.OnClick);

            // The copy's listener calls the copy's screen, not the template's.
            Assert.Same(screen, screen.Btn_Return.onClick.GetPersistentTarget(0));
            screen.Btn_Return.onClick.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);
            int calls = 0;
            screen.Btn_Return.onClick.AddListener(() => calls++);
            screen.Btn_Return.OnPointerClick(new PointerEventData(null));
            Assert.Equal(1, calls);
            Object.Destroy(copy);
            PrefabRoot.Frames(1);
        }

        /// <summary>A bundle's `.prefab` entry loads as the same file does from Resources.</summary>
        [Fact]
        public void BundleEntryLoadsAsAPrefab()
        {
            string zip = Path.Combine(Path.GetTempPath(), "prefab-bundle-test.unity3d");
            File.Delete(zip);
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                archive.CreateEntryFromFile(Path.Combine(PrefabRoot.Folder, "Scene", "CreateScene.prefab"), "CreateScene.prefab");
            }
            using (WWW www = new WWW("file://" + zip))
            {
                GameObject scene = (GameObject)www.assetBundle.LoadAsset("CreateScene", typeof(Object));
                Assert.NotNull(scene.transform.Find("CP_2019").GetComponent<Animator>());
            }
        }
    }
}
