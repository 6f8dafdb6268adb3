/*
 * Holds one shared instance of a plain C# class that publishes success and failure events for
 * awarding tokens, consuming tokens and updating token data; subscribers attach handlers to the
 * object returned by Instance.
 */
using UnityEngine;

namespace EVTELIO.Currency
{
	public class REST_API
	{
		private static REST_API ins;
		
		#region delegates
		
		public delegate void OnAwardUserGameTokensSuccess_EventHandler();
		public event OnAwardUserGameTokensSuccess_EventHandler onAwardUserGameTokensSuccess;
		
		public delegate void OnAwardUserGameTokensFail_EventHandler();
		public event OnAwardUserGameTokensFail_EventHandler onAwardUserGameTokensFail;
		
		public delegate void OnConsumeUserGameTokensSuccess_EventHandler();
		public event OnConsumeUserGameTokensSuccess_EventHandler onConsumeUserGameTokensSuccess;
		
		/// <summary>
		/// The consume and token-data failure events pass a response string to their handlers,
		/// while the award failure event passes nothing.
		/// </summary>
		public delegate void OnConsumeUserGameTokensFail_EventHandler( string response );
		public event OnConsumeUserGameTokensFail_EventHandler onConsumeUserGameTokensFail;
		
		public delegate void OnTokenDataUpdatedSuccess_EventHandler();
		public event OnTokenDataUpdatedSuccess_EventHandler onTokenDataUpdatedSuccess;
		
		public delegate void OnTokenDataUpdatedFail_EventHandler( string response );
		public event OnTokenDataUpdatedFail_EventHandler onTokenDataUpdatedFail;
		
		#endregion
		
		#region singleton
		
		public static REST_API Instance
		{
			get
			{
				// The instance is created on the first read, and the same one is returned on every
				// later read.
				if ( ins == null )
				{
					ins = new REST_API();
				}
				
				return ins;
			}
		}
		
		#endregion
	}
}
