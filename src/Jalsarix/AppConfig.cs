/*
 * Gives static, read-only access to the app settings asset. Each property getter first calls Init,
 * which loads the AppConfigModel from Resources at Config/An_AppConfig on first use and caches it
 * in a static field. The getter then returns one field of that model.
 */
using UnityEngine;

namespace Jalsarix
{
    public static class AppConfig
    {
        /// <summary>
        /// Cached asset shared by every getter, and it stays null until the first property read.
        /// </summary>
        private static AppConfigModel appConfigModel;

        private static void Init()
        {
            // The asset loads only while the cache is empty, so later reads reuse the same
            // instance. If the load returns null, the field stays null, the getter's field access
            // throws, and the next read tries the load again.
            if (appConfigModel == null)
            {
                appConfigModel = Resources.Load<AppConfigModel>("Config/An_AppConfig");
            }
        }

        public static string UmengId
        {
            get
            {
                Init();
                return appConfigModel.Umengid;
            }
        }

        public static string Platform
        {
            get
            {
                Init();
                return appConfigModel.PlatForm;
            }
        }
        public static string ClientName
        {
            get
            {
                Init();
                return appConfigModel.ClientName;
            }
        }
        /// <summary>
        /// Reads the model's Name field, since the model has no field called BossName.
        /// </summary>
        public static string BossName
        {
            get
            {
                Init();
                return appConfigModel.Name;
            }
        }
        public static string AppsFlyer
        {
            get
            {
                Init();
                return appConfigModel.AppsFlyer;
            }
        }
        public static string PackageName
        {
            get
            {
                Init();
                return appConfigModel.packageName;
            }
        }

        public static string AppId
        {
            get
            {
                Init();
                return appConfigModel.AppId;
            }
        }

        public static string FaceBookId
        {
            get
            {
                Init();
                return appConfigModel.FaceBookId;
            }
        }
    }
}
