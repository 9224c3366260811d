/*
 * Declares Progress, a callback that receives a progress value as a double.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;



namespace TranslateDBF
{
    public delegate void Progress(double p);
   
}
