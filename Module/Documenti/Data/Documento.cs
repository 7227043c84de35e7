/*
 * Mutable data holder for one document record; Preserve keeps all its members from being stripped
 * by the Xamarin linker.
 */
using System;
using Xamarin.Forms.Internals;

namespace Module.Documenti.Data
{
    [Preserve(AllMembers =true)]
    public class Documento
    {  
       public string Code { get; set; }

       public string Titolo { get; set; }

       public string Descrizione { get; set; }
       
       public long Dimensione { get; set; }
       public DateTime DataCreazione { get; set ; }
    }
}
