using System;
using System.Collections.Generic;
using System.Linq;


namespace CalvaVo.Utils
{
    public class Arguments
    {
        // varibale to store arguments values
        private Dictionary<string, string> ArgVals = new Dictionary<string, string>();
         
        // constructor
        public Arguments (String[] args)
        {
            var found = false;
            // stores the key
            var key = String.Empty;
            foreach (var arg in args)
            {
                // check if it value
                if (found)
                {
                    found = false;
                    // check if next arg is key
                    if (arg.StartsWith("-"))
                    {
                        // next arg is key - set found to true
                        found = true;
                        // remove "-" from key Name ( only one hyphen is allowed )
                        key = key.Replace("-", String.Empty);
                        if (!ArgVals.ContainsKey(key)) { ArgVals.Add(key, String.Empty); }
                    }
                    else
                    {
                        // skip if the key is not properly defined
                        if (key == String.Empty) { continue; }
                        // remove "-" from key Name ( only one hyphaen is allowed )
                        key = key.Replace("-", String.Empty);
                        if (!ArgVals.ContainsKey(key)) { ArgVals.Add(key, arg); }
                    }
                }
                else
                {
                    found = false;
                    // check if next arg is key
                    if (arg.StartsWith("-"))
                    {
                        // next arg is key - set found to true
                        found = true;
                    }
                }
                // store key
                key = arg;
            }
            // a flag given last is stored with an empty value like any other
            if (found)
            {
                key = key.Replace("-", String.Empty);
                if (!ArgVals.ContainsKey(key)) { ArgVals.Add(key, String.Empty); }
            }
        }

        // print out all the arguments
        public void PrintArgs()
        {
            foreach (var argument in ArgVals)
            {
                Console.WriteLine("{0}{1}", argument.Key, argument.Value == String.Empty ? "" : " " + argument.Value);
            }
        }

        // check if required arguments are provided
        public bool CheckNeededArguments(string[] preq)
        {
            var ArgumentsGood = true;
            // loop to check all preqs
            foreach (string pr in preq)
            {
                // check if dictionary does not contain key
                if (!ArgVals.ContainsKey(pr))
                {
                    // set flag to false on error
                    ArgumentsGood = false;
                    // log error
                    Console.WriteLine("Missing required argument: " + pr);
                }
            }
            return ArgumentsGood;
        }

        // returns key value or null
        public string GetValue (string key)
        {
            if (ArgVals.ContainsKey(key))
            {
                return ArgVals[key];
            }
            else
            {
                return null;
            }
        }
    }
}
