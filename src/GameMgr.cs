using ABMgrN;
using UnityEngine;
using UnityEngine.UI;
