/*
 * Names the PersonFiles source, its PersonFileID key column and the @PersonID master-key parameter
 * for the inherited detail-list behavior.
 */
using System.Web;
using SelraLin;


namespace TorveLia
{
    public class PersonFiles : TorveLia.DetailListSource
    {
        protected override string MySourceName
        { get { return "PersonFiles"; } }


        protected override string MyKeyColumn
        { get { return "PersonFileID"; } }


        protected override string MyMasterKeyParameter
        { get { return "@PersonID"; } }
    }
}
