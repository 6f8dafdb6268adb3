/*
 * Declares a Currency_Controller subclass that adds no members of its own.
 */
using UnityEngine;

public class Currency_Remote_Controller : Currency_Controller {
}
