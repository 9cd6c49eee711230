/*
 * A MonoBehaviour component with only an empty constructor, holding no state or behavior.
 */
using UnityEngine;
using Pathfinding;

public class NavmeshController : MonoBehaviour {

 

   public NavmeshController()
   {
       
   }
}
