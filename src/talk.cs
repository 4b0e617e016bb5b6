/*
 * Shapes the XML data as a list of chapters, each holding dialog strings, and keeps the static
 * instance that loadXml fills.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
public class talk {
    public List<chapter> chap;
    static public talk instance;
    public class chapter {
        public string[] dialog;
    }

    public chapter getChap(int num_chap){

        // Chapter numbers are 1-based: 1 returns the first entry, and 0 or a number past the count
        // throws ArgumentOutOfRangeException.
        return chap[num_chap - 1];
    }


}
