using System;
using BRASATEC.Application.Licensing;
using CoLClassEngineLib;
using BRASATEC.Application;

namespace LClassWin.LClassProject
{
	/// <summary>
	/// Factory class which provides the ability to tell an LClass project to estimate itself.
	/// In order to do so, required interfaces must be given to allow the project to do its job.
	/// Useful for creating PRM files, etc...
	/// </summary>
	public sealed class LClassProjectEstimation
	{
		private LClassProjectEstimation() {}

        public static bool EstimateProject(string strProject, IRequireUnlock unlock,
            ILicense license, IProgressWindow progress, IApplicationSettings appsettings)
        {
            // This overload passes no parent window handle, and null for the status and request
            // interfaces.
            return LClassProject.Estimate(strProject, unlock, license, progress,
                System.IntPtr.Zero, null, null, appsettings);
        }

		public static bool EstimateProject(string strProject, IRequireUnlock unlock,
			ILicense license, IProgressWindow progress,
			 IntPtr ipParentWindowHandle, IStatus status, IInterfaceRequest request,
             IApplicationSettings appsettings)
		{
			 return LClassProject.Estimate(strProject, unlock, license, progress,
                ipParentWindowHandle, status, request, appsettings);			
		}
	}
}
