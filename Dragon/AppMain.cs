/*
 * Entry point: builds a host, starts a DragonGame sized to the virtual dimensions the host
 * reports, then loops forever checking system events and updating the host.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using MySpace.Game;
using MySpace.Render;

namespace Dragon
{
	public class AppMain
	{
		static void Main(string[] args)
		{
            int VirtualWidth; int VirtualHeight;
			PSMHost psmHost = new PSMHost();
            psmHost.SetScreenScale( 720, 0.5f, out VirtualWidth, out VirtualHeight );
			psmHost.StartGame(new DragonGame(VirtualWidth, VirtualHeight));

			// Never exits; each pass checks system events before the host update.
			while(true)
			{
				Sce.PlayStation.Core.Environment.SystemEvents.CheckEvents();
				psmHost.Update();
			}

		}
	}
}
