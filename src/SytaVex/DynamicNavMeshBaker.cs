/*
 * Collects park map elements without duplicates. BuildMap rebakes the navigation mesh of each
 * element whose IsActive reports true and skips the rest.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SytaVex {
    public class DynamicNavMeshBaker : MonoBehaviour
    {
        public List<ParkMapElement> mapElements = new List<ParkMapElement>();

        public void AddMapElement(ParkMapElement parkMapElement)
        {
            if(mapElements.Contains(parkMapElement))
                return;

            mapElements.Add(parkMapElement);
        }

        public void BuildMap(){

            foreach (ParkMapElement parkMapElement in mapElements) {

                if (!parkMapElement.IsActive())
                    continue;

                parkMapElement.navMeshSurface.BuildNavMesh();
            }

        }
    }

}
