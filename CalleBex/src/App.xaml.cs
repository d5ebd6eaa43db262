/*
 * Sets one ad unit path each for iPhone, iPad and Android in a static constructor, which runs once
 * before App is first used.
 */
using Pritario;
using NordaLix;
using NordaLix.Api;
using NordaLix.Api.Wordpress;
using NordaLix.Utils;
using NordaLix.Xamarin;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;

namespace CalleBex
{
    public partial class App : Application
    {
        static App()
        {
            AD_IPHONE = "/NETWORK_CODE/AD_UNIT_IPHONE";
            // iPad keeps its own path rather than sharing the iPhone one.
            AD_IPAD = "/NETWORK_CODE/AD_UNIT_IPAD";
            AD_ANDROID = "/NETWORK_CODE/AD_UNIT_ANDROID";
        }
    }
}
