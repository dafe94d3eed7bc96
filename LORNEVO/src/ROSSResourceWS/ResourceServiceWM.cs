// The resource service proxy the site instantiates; everything is inherited from ResourceService.
namespace LORNEVO.ROSSResourceWS {
    
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ResourceServiceWM : ResourceService {
    }
}
