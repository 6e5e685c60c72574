/*
 * Runs ActivationCommand through RevitHost.Host and expects Cancelled, with
 * AccountController.OnAuthenticated reporting false. The handler is attached to a static event, so
 * it is removed in finally to keep it from firing during other tests.
 */
using System;
using Autodesk.Revit.UI;
using RalviNix.Authentication.Controllers;
using RalviNix.SmartAnnotation.Commands;
using Xunit;

namespace RalviNix.SmartAnnotation.Tests.Settings
{
    public class ActivationUpdateTests
    {
        [Fact]
        public void Activation_is_refused_and_the_licence_stays_unconfirmed()
        {
            var host = new RevitHost.Host(typeof(ActivationCommand).Assembly.Location);
            bool? confirmed = null;
            System.Action<string, bool> handler = (product, ok) => confirmed = ok;
            AccountController.OnAuthenticated += handler;
            try
            {
                Assert.Equal(Result.Cancelled, host.Run(typeof(ActivationCommand).FullName, RevitHost.Program.CreateDocument()));
                // Assert.False on a bool? also fails when the event never fired and confirmed is
                // still null.
                Assert.False(confirmed);
            }
            finally
            {
                AccountController.OnAuthenticated -= handler;
            }
        }
    }
}
