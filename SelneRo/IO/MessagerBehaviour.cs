/*
 * Keeps a Unity component that owns one messager per game area, all built from the same account,
 * and tracks the connection state. Awake stores the instance behind the static connectState.
 * Registers creates the messagers, and FixedUpdate then sends a login heartbeat each time
 * heartInterval seconds of real time pass. The private handlers set state and broadcast it through
 * IONotifyManager. The Connect overloads only move state to Connecting and choose the endpoint.
 */
using UnityEngine;
using SelneRo.IO.Util;
using SelneRo.IO.Model;
using ZStart.Core;
using SelneRo.IO.Enum;
using SelneRo.IO.Messager;
using SelneRo.IO.Manager;

namespace SelneRo.IO{
	public class MessagerBehaviour : ZBehaviourBase{

		private LoginMessager _login;
		private RoleMessager _role;
		private WorldMessager _world;
		private CorpsMessager _corps;
		private StoreMessager _store;
		private MailMessager _mail;
		private MissionMessager _mission;
		private PropMessager _prop;


		public LoginMessager login{
			get{
				return _login;
			}
		}

		public RoleMessager role{
			get{
				return _role;
			}
		}

		public WorldMessager world{
			get{
				return _world;
			}
		}

		public CorpsMessager corps{
			get{
				return _corps;
			}
		}

		public StoreMessager store{
			get{
				return _store;
			}
		}

		public MailMessager mail{
			get{
				return _mail;
			}
		}

		public MissionMessager mission{
			get{
				return _mission;
			}
		}

		public PropMessager prop{
			get{
				return _prop;
			}
		}

		//------------------------------------------------------------------

		public ConnectState state = ConnectState.Disconnected;

		public string address = "192.168.1.220";
		public string localAdd = "192.168.1.130";
		public string publicAdd = "203.0.113.20";
		private bool isLocal = false;
		public int port = 9999;
		public float messageInterval = 0.2f;
		public int heartInterval = 100;

		private float nextHeartCount = 0;
		private float nextTimerCount = 0;

		//---------------------------------------------------------------------

		private static MessagerBehaviour _instance;

		/// <summary>
		/// Reads the instance stored in Awake, so a component must have awoken first; with several
		/// components, the last one to wake is the one read.
		/// </summary>
		public static ConnectState connectState{
			get{
				return _instance.state;
			}
		}

		protected MessagerBehaviour(){

		}

		void Awake(){
			_instance = this;
		}

		void Start(){
			nextTimerCount = Time.realtimeSinceStartup + 1;
		}

		/// <summary>
		/// nextHeartCount starts at 0, so the first heartbeat goes out on the first tick after
		/// Registers has been called.
		/// </summary>
		void FixedUpdate(){
			// Uses real time since startup, so heartInterval counts seconds regardless of time
			// scale; the value 100 means one heartbeat every 100 seconds.
			float count = Time.realtimeSinceStartup;
			if(_login != null && count > nextHeartCount){
				_login.SendHeart();
				nextHeartCount = count + heartInterval;
			}
		}

		/// <summary>
		/// Replaces all eight messagers on each call; the heartbeat begins on the next FixedUpdate
		/// because _login is then non-null.
		/// </summary>
		public void Registers(AccountModel account){

			_login = new LoginMessager(account);

			_role = new RoleMessager(account);

			_world = new WorldMessager(account);

			_corps = new CorpsMessager(account);

			_store = new StoreMessager(account);

			_mail = new MailMessager(account);

			_mission = new MissionMessager(account);

			_prop = new PropMessager(account);

		}
		

		#region connect function


		private void ConnectedHandle(){
			state = ConnectState.Connected;
			IONotifyManager.SendNotify(IONotifyType.OnConnectState,state);
		}
		
		private void DisconnectedHandle(){
			state = ConnectState.Disconnected;
			ZLog.Warning("DisconnectedHandle....");
			IONotifyManager.SendNotify(IONotifyType.OnConnectState,state);
		}

		private void CloseHandle(){
			state = ConnectState.Close;
			ZLog.Warning("CloseHandle....");
			IONotifyManager.SendNotify(IONotifyType.OnConnectState,state);
		}

		private void TimeOutHandle(){
			state = ConnectState.TimeOut;
			ZLog.Warning("TimeOutHandle....");
			IONotifyManager.SendNotify(IONotifyType.OnConnectState,state);
		}
		
		private void ExceptionHandle(){
			state = ConnectState.Exception;
			IONotifyManager.SendNotify(IONotifyType.OnConnectState,state);
		}

		public void Connect(){
			// Does nothing when already Connected or in NoConnect; otherwise marks Connecting and
			// takes localAdd or publicAdd by isLocal, leaving port unchanged.
			if(state == ConnectState.NoConnect || state == ConnectState.Connected){
				return;
			}
			state = ConnectState.Connecting;
			if(isLocal)address = localAdd;else address = publicAdd;
		}

		/// <summary>
		/// Unlike the parameterless overload, sets Connecting without checking the current state.
		/// </summary>
		public void Connect(string address,int port){
			this.address = address;
			this.port = port;
			state = ConnectState.Connecting;
		}
		#endregion

	}

}
