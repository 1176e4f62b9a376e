/*
 * Forms the base for farm windows and gives them a cached farm data accessor. It also shows or
 * hides the window in response to SetPage page requests, unless the window is marked permanent.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CyreLor.UI
{
    public class WindowFarm : Window
	{
		/// <summary>
		/// A permanent window ignores SetPage, so page switches never hide or show it.
		/// </summary>
		[SerializeField] private bool permanent = false;
		
		private CyreLor.FARM.DataFaculty farm;
		/// <summary>
		/// Fetched once and cached for subclasses such as WindowDaily and WindowQuestsFarm.
		/// </summary>
		protected CyreLor.FARM.DataFaculty Farm => farm == null ? farm = ReferenceType.Farm.GetDatas<CyreLor.FARM.DataFaculty>() : farm;

		/// <summary>
		/// Does not call the base Reaction; handling here is limited to SetPage.
		/// </summary>
		public override void Reaction(Message message, params object[] parameters)
        {
			if(!permanent)
				if(message == Message.SetPage)
				{
					// Parameter 0 is the requested page, and parameter 1 is the page to go to when
					// this window closes.
					Page pageRequested = parameters.Get<Page>(0);
					bool show = pages.Contains(pageRequested);
					if(show)
					{
						Page pageOnCloseRequested = parameters.Get<Page>(1);
						// Page.Base as the close target means "none given", so the window falls
						// back to its configured default.
						if(pageOnCloseRequested != Page.Base)
							this.pageOnClose = pageOnCloseRequested;
						else
							pageOnClose = this.defaultPageOnClose;
					}
					// Runs for every SetPage, so a request for any page this window does not list
					// hides it.
					Show(show, parameters);
				}
        }
	}
}
