using System;
using System.Collections.Generic;

namespace FppUtilities
{
   /// <summary>
   /// Keeps profile drawings read from DXF files, keyed by file name, orientation and layer list.
   /// </summary>
   public static class DXFCache
    {
       
       /// <summary>
       /// The list must be created by the caller before the first GetDXFObject call, because it is
       /// never initialised here.
       /// </summary>
       public static List<ModelDXF> DXFList;

       //le map devono essere uguali tra di loro
       public struct ModelDXF
       {   public string DXFName ;
           public bool Orientation ;
           public string  LayerNames ;
           public TentitiesList EL;
       }

       
       
       //VIENE RICERCATO l'oggetto tentitieslist contenuto nella lista DXFCache
       //SE NON ESISTE LO CREO
        //ESSENDO Tentitieslist una classe, quello che viene restituito è il riferimento dell'oggetto non la sua copia
        //quindi ogni accesso aggiungo altri record nella lista
      public  static TentitiesList GetDXFObject(string dxfname,bool orientation, string layernames)
        {
            // Callers get the shared TentitiesList instance, so anything they add to it stays in
            // the cache for later callers.
            if (DXFList.Count > 0)
            {
                foreach (ModelDXF aDXFItem in DXFList)
                {
                    if ((aDXFItem.DXFName == dxfname) && (aDXFItem.LayerNames == layernames) && (aDXFItem.Orientation == orientation))
                        return aDXFItem.EL;
                }
            }

            ModelDXF newItem = new ModelDXF();
            newItem.DXFName = dxfname;
            newItem.Orientation = orientation;
            newItem.LayerNames = layernames;
            newItem.EL = new TentitiesList();

            // An empty or null name puts placeholder text into the list, but the file is still
            // read below.
            if ((dxfname == "") || (dxfname == null))
            {
                newItem.EL.CreateText(0, 0, "i o error", "");
            }

            DxfDocument myDoc;

            //AGGIUNGO LE LAYER
            if ((layernames != null) && (layernames != ""))
            {
                
                // The layers are given as a comma separated list and read one at a time into the
                // same list. The key compares the whole string, so "A,B" and "B,A" are cached
                // separately.
                string[] layers = layernames.Split(',');
                foreach (string layer in layers)
                {
                    myDoc = new DxfDocument();
                    myDoc.ReadDXFProfile(dxfname, false, "", layer, orientation);
                    myDoc.EL.AppendTo(ref newItem.EL, null , true);
                    myDoc.EL.ClearEntities();  //NON CANCELLA LE ENTITIES FIGLIE come la contance e le define
                }
            }
            else
            {
                //LAYER VUOTO -->Elemento DXF col progetto dell'elemento
                myDoc = new DxfDocument();
                myDoc.ReadDXFProfile(dxfname, false,"","", orientation);
                myDoc.EL.AppendTo(ref newItem.EL, null, true);
                myDoc.EL.Clear();
            }

            // The list has no lock and no limit on size.
            DXFList.Add(newItem);
            return newItem.EL;
        }

    }
}
