/*
 * The licence check: the licence service answers whether this program in this version may run.
 * When the service cannot be reached the exception goes to the caller.
 */
using System.Reflection;
using Jaltelio.Common.CommonCore.Configuration;

namespace Jaltelio.Common.Logic.SoftwareAccessHelper
{
    public static class Access
    {
        public static bool HasAccess(AssemblyName assembly)
        {
            var answer = LocalWebRequest.GetRequest($"{ServiceUrls.LicenceServiceUrl()}HasAccess?Application={assembly.Name}&Version={assembly.Version}", 5000);
            return bool.TryParse(answer.Trim().Trim('"'), out var access) && access;
        }
    }
}
