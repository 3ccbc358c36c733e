/*
 * Supplies the app's font sizes as a scale from XXS up to XXXXL, each picked at read time from
 * whether the device idiom is phone. Every non-phone size is exactly 5 larger than its phone
 * counterpart, e.g. M is 16 on a phone and 21 otherwise, so a new step keeps that gap only if it
 * is chosen the same way.
 */
using System;
using Xamarin.Essentials;

namespace PrivoDex.Core.ApiLib
{
    public static class AppFontSizes
    {
        public static int XXS
        {
            get
            {
                // Evaluated on every read and never cached, so each size follows DeviceInfo.Idiom
                // at the moment it is read.
                if (IsPhone)
                {
                    return 9;
                }
                
                return 14;
            } 
        }

        public static int XS
        {
            get
            {
                if (IsPhone)
                {
                    return 10;
                }

                return 15;
            } 
        }
        
        public static int S
        {
            get
            {
                if (IsPhone)
                {
                    return 13;
                }
                
                return 18;
            } 
        }
        
        public static int M
        {
            get
            {
                if (IsPhone)
                {
                    return 16;
                }
                
                return 21;
            } 
        }
        
        public static int L
        {
            get
            {
                if (IsPhone)
                {
                    return 18;
                }
                
                return 23;
            } 
        }

        public static int XL
        {
            get
            {
                if (IsPhone)
                {
                    return 20;
                }
                
                return 25;
            } 
        }

        public static int XXL
        {
            get
            {
                if (IsPhone)
                {
                    return 22;
                }
                
                return 27;
            } 
        }
        
        public static int XXXL
        {
            get
            {
                if (IsPhone)
                {
                    return 24;
                }
                
                return 29;
            } 
        }
        
        public static int XXXXL
        {
            get
            {
                if (IsPhone)
                {
                    return 26;
                }
                
                return 31;
            } 
        }
        
        /// <summary>
        /// Counts as a phone only when Xamarin.Essentials reports DeviceIdiom.Phone; tablets,
        /// desktops and every other idiom get the larger sizes.
        /// </summary>
        private static bool IsPhone
        {
            get
            {
                // If DeviceInfo throws NullReferenceException, the getter falls back to the phone
                // sizes, so tests without an initialized app see the smaller scale.
                try
                {
                    return DeviceInfo.Idiom == DeviceIdiom.Phone;
                }
                catch (NullReferenceException)
                {
                    // This can happen if the application isn't properly initialized yet and is running unit tests.
                    return true;
                }
            }
        }
    }
}
