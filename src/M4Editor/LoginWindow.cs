/*
 * Runs the login screen. Login checks that both fields are filled and calls Account.Login.
 * LoginStatus either shows a message for the returned comment or requests the account's activity
 * list. AddListActivity stores that list and ends in LoginSuccess, which saves credentials, hides
 * this window and opens SelectInteractionWindow. A PopupWindow is shown or hidden at each waiting
 * step. Static IsOpened goes through Window, which finds the scene instance on demand, so it works
 * even before this object's Awake has set it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace M4Editor
{
	[System.Serializable]
	public class LoginConfig
	{
		public string id;
		public string pwd;
		public bool rmb;
	}

	public class LoginWindow : MonoBehaviour
	{
		static LoginWindow window;
		static LoginWindow Window
		{
			get
			{
				if(window == null)
					window = Resources.FindObjectsOfTypeAll<LoginWindow>().FirstOrDefault(t=>t.gameObject.scene.name != null);
				if(window == null)
					throw new System.NullReferenceException("No LoginWindow in the scene.");
				return window;
			}
			set { window = value; }
		}

		public static bool IsOpened
		{
			get { return Window.gameObject.activeSelf; }
			set
			{
				if(Window.gameObject.activeSelf != value)
					Window.gameObject.SetActive(value);
			}
		}

		[SerializeField]
		protected InputField accountID;
		[SerializeField]
		protected InputField password;
		[SerializeField]
		private Toggle isRemember;
		[SerializeField]
		private Text versionText;

		public LoginConfig loginConfig;

		void Awake()
		{
			Window = this;
			// Switches to windowed mode at the display's current resolution.
			Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, false);
		}

		protected virtual void Start()
		{
			versionText.text = M4EditorManager.ins.version;
			LoadLoginConfig();
		}

		public void Login()
		{
			if(string.IsNullOrEmpty(accountID.text) || string.IsNullOrEmpty(password.text))
		    {
		        Battlehub.UIControls.PopupWindow.Show("登入失敗", "帳號密碼錯誤", "確認", null);
		        return;
		    }
			Battlehub.UIControls.PopupWindow.Show("", "使用者帳號登入中");
			Account.Login(accountID.text, password.text, LoginStatus);
		}

		private void LoginStatus(Login status)
		{
			Battlehub.UIControls.PopupWindow.Hide();
			// Success does not finish login yet: the activity list must arrive first.
			if(status.Get_IsSuccess)
			{
				Battlehub.UIControls.PopupWindow.Show("", "取得帳戶活動資料中");
				ServerConnector.ins.GetListActivity(Account.AccountID, AddListActivity);
				return;
			}

			string line;
			// The comment is matched exactly; any other text, including null, gets the generic
			// message.
			switch (status.comment)
			{
				case "account or password empty":
					line = "輸入參數有少";
					break;
				case "user error":
					line = "無此帳號";
					break;
				case "password error":
					line = "密碼錯誤";
					break;
				case "login status fail":
					line = "登入狀態錯誤";
					break;
				case "login error":
					line = "登入失敗";
					break;
				default:
					line = "很抱歉，發生無法預期的錯誤";
					break;
			}

			Battlehub.UIControls.PopupWindow.Show("", line, "確定", (yes)=>{}, null, null, null, null, 400);
		}

		private void AddListActivity(UserActivityDatas data)
		{
			Battlehub.UIControls.PopupWindow.Hide();
			// With null data the popup closes but login stops here, and this window stays open.
			if (data != null)
            {
                Account.Add_UserActivityDatas(data);
				LoginSuccess();
			}
		}

		private void LoginSuccess()
		{
			// Credentials are saved only after the whole login chain succeeds.
			SaveLoginConfig();
			IsOpened = false;
			SelectInteractionWindow.IsOpened = true;
		}




		protected void LoadLoginConfig()
		{
			loginConfig = Storage.Load<LoginConfig>(StoragePath.LoginTempFilePath);
			// A missing file gives a fresh config with empty fields and remember off.
			loginConfig = loginConfig != null ? loginConfig : new LoginConfig();
			
			accountID.text = loginConfig.id;
			password.text = loginConfig.pwd;
			isRemember.isOn = loginConfig.rmb;
		}

		protected void SaveLoginConfig()
		{
			// With remember off, id and password are cleared before saving, while rmb still
			// records the off state.
			loginConfig.id = isRemember.isOn ? accountID.text : null;
			loginConfig.pwd = isRemember.isOn ? password.text : null;
			loginConfig.rmb = isRemember.isOn;
			Storage.Save(loginConfig, StoragePath.LoginTempFilePath);
		}
	}
}
