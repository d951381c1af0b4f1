/*
 * Connects the game to Unity IAP: it registers six consumable coin packs, lets UI buttons start a
 * purchase, exposes localized prices, and credits coins through ItemsDb.instance.BuyCoins once the
 * store confirms a purchase. Start calls InitializePurchasing, which passes this object to
 * UnityPurchasing.Initialize as the listener. The store later calls OnInitialized, which stores
 * the controller and extension provider in static fields. Until both are set, purchase requests do
 * nothing and the price getters return an empty string.
 */
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine;
using System;

public class InAppManager : MonoBehaviour, IStoreListener
{
    public static InAppManager instance;
    /// <summary>
    /// Static, so a later instance of this component skips initialization when a controller is
    /// already held.
    /// </summary>
    static IStoreController m_StoreController;          
    static IExtensionProvider m_StoreExtensionProvider; 

    /// <summary>
    /// Product ids must match the ones configured in the store; ProcessPurchase compares against
    /// these same constants with ordinal, case-sensitive matching.
    /// </summary>
    public const string sumos200Key = "sumos200";
    public const string sumos450Key = "sumos450";
    public const string sumos1000Key = "sumos1000";
    public const string sumos2800Key = "sumos2800";
    public const string sumos6200Key = "sumos6200";
    public const string sumos14000Key = "sumos14000";
    void Awake()
    {
        instance = this;
    }


    // Start is called before the first frame update
    void Start()
    {
        // Skipped when a previous instance already received a controller.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }
    public void InitializePurchasing()    //Comprar dinero ingame con dinero de la vida real
    {
        if (IsInitialized())
        {
            return;
        }


        // Each pack is registered as Consumable, so it can be bought repeatedly.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(sumos200Key, ProductType.Consumable);
        builder.AddProduct(sumos450Key, ProductType.Consumable);
        builder.AddProduct(sumos1000Key, ProductType.Consumable);
        builder.AddProduct(sumos2800Key, ProductType.Consumable);         
        builder.AddProduct(sumos6200Key, ProductType.Consumable);    
        builder.AddProduct(sumos14000Key, ProductType.Consumable);

        // Asynchronous: the result arrives later through OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both must be non-null; OnInitialized sets them together.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void Buy200Sumos()  //BOTONES 
    {
        BuyProductID(sumos200Key);
    }
    public void Buy450Sumos()
    {
        BuyProductID(sumos450Key);
    }
    public void Buy1000Sumos()
    {
        BuyProductID(sumos1000Key);
    }
    public void Buy2800Sumos()
    {
        BuyProductID(sumos2800Key);
    }
    public void Buy6200Sumos()
    {
        BuyProductID(sumos6200Key);
    }
    public void Buy14000Sumos()
    {
        BuyProductID(sumos14000Key);
    }

    public string Get200SumosLocalizedPrice() //LOCALIZACIÓN SEGUN EL IDIOMA DEL MOVIL
    {
        // Returns an empty string before the store is ready; after that, the price string comes
        // from the store metadata, formatted for the device's currency.
        if (IsInitialized())
        {
            return m_StoreController.products.WithID(sumos200Key).metadata.localizedPriceString;
        }

        return string.Empty;
    }
    public string Get450SumosLocalizedPrice()
    {
        if (IsInitialized())
        {
            return m_StoreController.products.WithID(sumos450Key).metadata.localizedPriceString;
        }

        return string.Empty;
    }
    public string Get1000SumosLocalizedPrice()
    {
        if (IsInitialized())
        {
            return m_StoreController.products.WithID(sumos1000Key).metadata.localizedPriceString;
        }

        return string.Empty;
    }
    public string Get2800SumosLocalizedPrice()
    {
        if (IsInitialized())
        {
            return m_StoreController.products.WithID(sumos2800Key).metadata.localizedPriceString;
        }

        return string.Empty;
    }
    public string Get6200SumosLocalizedPrice()
    {
        if (IsInitialized())
        {
            return m_StoreController.products.WithID(sumos6200Key).metadata.localizedPriceString;
        }

        return string.Empty;
    }
    public string Get14000SumosLocalizedPrice()
    {
        if (IsInitialized())
        {
            return m_StoreController.products.WithID(sumos14000Key).metadata.localizedPriceString;
        }

        return string.Empty;
    }
    void BuyProductID(string productId)  //ELIGE COMPRA
    {
        
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            // A product missing from the catalog or not available to purchase is silently ignored,
            // as is any request made before initialization.
            if (product != null && product.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                
            }
        }
        else
        {
           
        }
    }

    /// <summary>
    /// Called by Unity IAP after initialization succeeds; this is what makes IsInitialized return
    /// true.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)  //ALMACENA ORGANIZACION P1
    {
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    /// <summary>
    /// A failure leaves both static fields null, so every later purchase and price request does
    /// nothing.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error) //MENSAJE SINO SE HA PODIDO INICIAR COMPRA
    {
    }


    //P2
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) //ALMACENA P2
    {
        // Maps the purchased id to a coin amount that matches the number in the id; for example,
        // sumos450 credits 450.
        if (String.Equals(args.purchasedProduct.definition.id, sumos200Key, StringComparison.Ordinal))  
        {

            ItemsDb.instance.BuyCoins(200);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, sumos450Key, StringComparison.Ordinal))
        {

            ItemsDb.instance.BuyCoins(450);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, sumos1000Key, StringComparison.Ordinal))
        {

            ItemsDb.instance.BuyCoins(1000);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, sumos2800Key, StringComparison.Ordinal))
        {

            ItemsDb.instance.BuyCoins(2800);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, sumos6200Key, StringComparison.Ordinal))
        {

            ItemsDb.instance.BuyCoins(6200);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, sumos14000Key, StringComparison.Ordinal))
        {

            ItemsDb.instance.BuyCoins(14000);
        }
        else
        {
        }

        // Complete is returned even for unknown ids, which tells the store the purchase is
        // finished and should not be delivered again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// A failed purchase grants nothing and shows no message.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) //MENSAJE DE ERROR
    {
    }
}
