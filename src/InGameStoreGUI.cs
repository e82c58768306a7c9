/*
 * Builds and drives an in-game shop screen. The constructor resolves the store by ID, and drawGui
 * then lays out a top bar with back button and money, a scrolling product list, a character
 * portrait with arrows, inventory slot icons, and a shadowed panel for product details. Clicking a
 * product fills that panel through buildBottomPanel, which tags the buy and info buttons with a
 * fresh unit carrying the store price. onBuyClick charges the profile's money, adds the unit to
 * the weapons or objects container and calls redrawInventory. drawGui must run before any click
 * handler, because it assigns pnInfoBottom, weapons and objects, which those handlers read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class InGameStoreGUI {
	/**
	 * Questo mi serve per poter caricare lo store, la parte logica
	 * */
	public string storeID;
	public string storeTitle;
	public GameUnit player;
	/// <summary>
	/// Resolved once in the constructor; buildProductList enumerates its storeObjects, and
	/// buildBottomPanel looks entries up by their storeID.
	/// </summary>
	public InGameStore store;
	
	/// <summary>
	/// Assigned in drawGui from the current profile's inventory, so redrawInventory and onBuyClick
	/// need drawGui to have run first.
	/// </summary>
	public InventorySlotContainer weapons;
	public InventorySlotContainer objects;
	
	/// <summary>
	/// One image per slot, with length equal to the container capacity at draw time; element i
	/// always shows slot i.
	/// </summary>
	public EvilGuiImage[] pnInventoryWeapons;
	public EvilGuiImage[] pnInventoryObjects;
	
	/// <summary>
	/// callBack is wired to the bottom-bar next label and backCallback to the top-bar back label;
	/// this class never invokes them itself.
	/// </summary>
	public EvilGuiComponent.EvilGuiEvent callBack;
	public EvilGuiComponent.EvilGuiEvent backCallback;
	
	// GUI VARS
	public EvilGuiLabel moneyLabel;
	/// <summary>
	/// Kept as a field because every product panel's click handler passes it to buildBottomPanel as
	/// the detail panel's parent.
	/// </summary>
	private EvilGuiPanel pnInfoBottom;
	
	private EvilGuiLabel characterName;
	private EvilGuiImage characterPortrait;
	
	/// <summary>
	/// Position in the array of character store values that buildPortrait builds; the arrow
	/// handlers step from it.
	/// </summary>
	private int actualCharacterIndex = 0;
	/// <summary>
	/// The product detail widgets are built on the first buildBottomPanel call and then only
	/// updated, with a null prodName marking that they are not built yet.
	/// </summary>
	private EvilGuiLabel prodName;
	private EvilGuiImage prodImage;
	private EvilGuiImage prodImageDetail;
	private EvilGuiLabel prodDescription;
	private EvilGuiLabel prodDindi;
	private EvilGuiImage dindiImage;
	private EvilGuiButton prodInfo;
	private EvilGuiButton prodBuy;
	
	/// <summary>
	/// storeID of the product last shown in the detail panel.
	/// </summary>
	private string selectedProduct;
	
	/// <summary>
	/// Only stores the arguments and resolves the store; no widgets exist until drawGui is called.
	/// </summary>
	public InGameStoreGUI(string _storeID, string _storeTitle, GameUnit _player, EvilGuiComponent.EvilGuiEvent _callback, EvilGuiComponent.EvilGuiEvent _bacKCallback) {
		this.storeID = _storeID;
		this.storeTitle = _storeTitle;
		this.player = _player;
		store = InGameStoreManager.Self.getStore(storeID);
		callBack = _callback;
		backCallback = _bacKCallback;
	}

	/// <summary>
	/// Every component name starts with "StoreGui.", which matches the group string _destroyGui
	/// passes to EvilGui.
	/// </summary>
	public void drawGui(){
		
		CatalogManager cm = CatalogManager.Self;
		
		// The root spans the whole screen in relative coordinates, where 1 means the parent's full
		// width or height.
		EvilGuiContainer genericContainer = EvilGuiContainer.create("StoreGui.container", 0, 0, 1, 1);
		genericContainer.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		EvilGuiContainer topContainer = EvilGuiContainer.create("StoreGui.PanelTop", 0, 0, 1, 0.10f, genericContainer);
		topContainer.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		topContainer.Update();
		// Created with no parent; its zorder is raised by 20 so it draws over the panels beneath
		// it.
		EvilGuiImage topBarImage = EvilGuiImage.create("StoreGui.topImage", ResourceManager.loadTexture("Textures/Gui/shop_topbar"),
															0, 0, 1, 0.125f);
		topBarImage.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		topBarImage.zorder+= 20;
		EvilGuiLabel backLabel = EvilGuiLabel.create("StoreGui.backLabel", cm["MENU_BACK2"], 0.06f, 0f, topBarImage);
		backLabel.setSkin("GAME_MenuButton");
		backLabel.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
		backLabel.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		backLabel.setColor(Color.white);
		backLabel.setFontSize(0.3f);
		backLabel.registerDelegate("onMouseUp", backCallback);
		EvilGuiImage dindiImage = EvilGuiImage.create("StoreGui.dindiImage", ResourceManager.loadTexture("Textures/Gui/icon_coin_noframe"), 
														0.01f, 0f, -1f, 0.6f, topBarImage, EvilGuiComponent.Align.Middle, 
															EvilGuiComponent.Align.Right);
		dindiImage.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		// Reads the profile's Money stat once at draw time; after that only onBuyClick refreshes
		// this text.
		moneyLabel = EvilGuiLabel.create("StoreGui.money", PlayerProfileManager.currentPlayer.playerStats["Resources"]["Money"].valueF.ToString(), 0.06f, 0f, topBarImage);
		moneyLabel.setSkin("Store_ProductName");
		moneyLabel.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Right);
		moneyLabel.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		moneyLabel.setColor(Color.yellow);
		moneyLabel.setFontSize(0.3f);
		
		EvilGuiContainer middleContainer = EvilGuiContainer.create("StoreGui.PanelMiddle", 0, 0, 0.9f, 0.75f, genericContainer,
		                                                              EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
		middleContainer.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		EvilGuiContainer bottomContainer = EvilGuiContainer.create("StoreGui.PanelBottom", 0f, 0f, 0.9f, 0.10f, genericContainer,
		                                                              EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
		bottomContainer.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		bottomContainer.Update();
		EvilGuiImage bottombarImage = EvilGuiImage.create("StoreGui.bottomImage", ResourceManager.loadTexture("Textures/Gui/shop_botbar"), 0, 0, 1, 0.125f,
														null, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
		bottombarImage.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		bottombarImage.zorder+= 20;
		EvilGuiLabel nextLabel = EvilGuiLabel.create("StoreGui.gotoNext", cm["STORE_NEXT"],
															0f, 0f, bottombarImage, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
		nextLabel.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		nextLabel.setSkin("GAME_MenuButton");
		nextLabel.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
		nextLabel.setFontSize(0.25f);
		nextLabel.setColor(Color.white);
		// nextLabel is a child of bottombarImage, which only got +20, so +300 keeps the label
		// drawn above its bar.
		nextLabel.zorder+= 300;
		nextLabel.registerDelegate("onMouseUp", callBack);
		
		
		// CreatE bodyPanel
		genericContainer.setLayout(EvilGuiContainer.ContainerLayout.VerticalDistributed, EvilGuiComponent.Align.Top);
		// The middle area splits vertically into a 0.65 product and portrait row and the 0.35
		// detail panel.
		EvilGuiContainer topCnt = EvilGuiContainer.create("StoreGui.topCnt", 0f, 0f, 1f, 0.65f, middleContainer);
		topCnt.setCoordsType(EvilGuiComponent.CoordsType.Relative);
				
		pnInfoBottom = EvilGuiPanel.create("StoreGui.PanelInfoBottom", 0, 0, 1, 0.35f, middleContainer);
		pnInfoBottom.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		pnInfoBottom.setSkin("Store_BodyPanelShadow");
		pnInfoBottom.Update();
		
		middleContainer.setLayout(EvilGuiContainer.ContainerLayout.VerticalDistributed, EvilGuiComponent.Align.Top);
		
		// The row splits horizontally: 0.30 on the left for the portrait and inventory, 0.70 on
		// the right for the product list.
		EvilGuiPanel pnLeft = EvilGuiPanel.create("StoreGui.PanelLeft", 0f, 0f, 0.30f, 1, topCnt);
		pnLeft.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		pnLeft.setSkin("Store_BodyPanelShadow");
		pnLeft.Update();
		EvilGuiPanel pnRight = EvilGuiPanel.create("StoreGui.PanelRight", 0, 0, 0.7f, 1, topCnt);
		pnRight.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		pnRight.setSkin("Store_BodyPanelShadow");
		topCnt.setLayout(EvilGuiContainer.ContainerLayout.HorizontalDistributed, EvilGuiComponent.Align.Left);
		
		// pnInfoBottom is already assigned here, which the item panels' click handlers rely on;
		// the portrait opens on character 0.
		buildProductList(pnRight);
		buildPortrait(pnLeft, 0);
		
		
		// FIND INVENTORY FROM CURTRENR PLAYER
		// - Weapons
		Inventory playerInventory = PlayerProfileManager.currentPlayer.inventory;
		weapons = playerInventory["Weapons"];
		objects = playerInventory["Objects"];
		
		
		// Slot images get width 1/(capacity+1) of the row, so a capacity of 4 gives four images
		// each 0.2 wide, leaving room for spacing.
		pnInventoryWeapons = new EvilGuiImage[weapons.capacity];
		
		
		// The weapon row sits at y 0.64 of pnLeft and the object row at y 0.80, both below the
		// portrait.
		EvilGuiContainer containerWeapon = EvilGuiContainer.create("StoreGui.container", 0, 0.64f, 0.80f, 0.1f, pnLeft,
		                                                    EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
		containerWeapon.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		for(int i=0; i != pnInventoryWeapons.Length; i++) {
			pnInventoryWeapons[i] = EvilGuiImage.create("StoreGui.Inventory_w_"+i, ResourceManager.loadTexture("Textures/Gui/icon_empty"),
							                                                    0f, 0f, 1f / (weapons.capacity+1), -1f, containerWeapon);
			pnInventoryWeapons[i].setCoordsType(EvilGuiComponent.CoordsType.Relative);
		}
		
		containerWeapon.setLayout(EvilGuiContainer.ContainerLayout.HorizontalDistributed, EvilGuiComponent.Align.Left);
		
		
		pnInventoryObjects = new EvilGuiImage[objects.capacity];
		
		EvilGuiContainer containerObjects = EvilGuiContainer.create("StoreGui.containerObjects", 0f, 0.80f, 0.8f, 0.1f, pnLeft,
		                                                            EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
		containerObjects.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		for(int i=0; i != pnInventoryObjects.Length; i++) {
			pnInventoryObjects[i] = EvilGuiImage.create("StoreGui.Inventory_o_"+i, ResourceManager.loadTexture("Textures/Gui/icon_empty"),
													   0f, 0f, 1f/(objects.capacity+1), -1f, containerObjects);
			pnInventoryObjects[i].setCoordsType(EvilGuiComponent.CoordsType.Relative);
		}
		
		containerObjects.setLayout(EvilGuiContainer.ContainerLayout.HorizontalDistributed, EvilGuiComponent.Align.Left);
		// Replaces the placeholder icons with the icons of any items already held.
		redrawInventory();
	
	}
	
	/// <summary>
	/// For each slot index it loads icon_empty when getfromSlot returns null, or otherwise the held
	/// unit's Generics/Icon path. It walks the image arrays, so it uses the capacity from draw
	/// time.
	/// </summary>
	public void redrawInventory() {
		for(int i=0; i!= pnInventoryWeapons.Length; i++) {
			string path = (weapons.getfromSlot(i) == null) ? "Textures/Gui/icon_empty" : weapons.getfromSlot(i)["Generics"]["Icon"].valueS;
			pnInventoryWeapons[i].setImage(ResourceManager.loadTexture(path));
		}
		
		for(int i=0; i != pnInventoryObjects.Length; i++) {
			string path = (objects.getfromSlot(i) == null) ? "Textures/Gui/icon_empty" : objects.getfromSlot(i)["Generics"]["Icon"].valueS;
			pnInventoryObjects[i].setImage(ResourceManager.loadTexture(path));
		}
	}
	
	/// <summary>
	/// Copies the "characters" store values into an array on every call and picks entry index; a
	/// new RPGUnit is made only to read its name and portrait. The first call creates the widgets
	/// under parent. Arrow clicks call again with a null parent, which only works because the
	/// non-null fields send those calls to the update branches.
	/// </summary>
	public void buildPortrait(EvilGuiComponent parent, int index) {
		InGameStore characterStore = InGameStoreManager.Self.getStore("characters");
		InGameStoreObject[] charArr = new InGameStoreObject[characterStore.storeObjects.Count];
		characterStore.storeObjects.Values.CopyTo(charArr, 0);
		
		actualCharacterIndex = index;
		
		// An index equal to or beyond the current store count throws here.
		RPGUnit character = GameUnitFactory.getRPGUnit(charArr[index].factoryID);
		
		if(characterName == null) {
			characterName = EvilGuiLabel.create("StoreGui.characterName", character.objectStats.getStatString("Generics", "Name"), 
														0f, 0.03f, parent);
			characterName.setSkin("Store_CharacterName");
			characterName.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
			characterName.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			characterName.setFontSize(0.1f);
			characterName.setColor(Color.white);
		}else{
			characterName.setText(character.objectStats.getStatString("Generics", "Name"));
		}
		Texture2D characterPortraitTexture = ResourceManager.loadTexture(character.objectStats.getStatString("Generics", "Portrait"));
		if(characterPortrait == null) {
			characterPortrait = EvilGuiImage.create("StoreGui.portrait", characterPortraitTexture, 0f, 0.15f, 0.6f, -1f, parent, 
			                                                        EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
			characterPortrait.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			EvilGuiImage nextLabel = EvilGuiImage.create("StoreGui.next", ResourceManager.loadTexture("Textures/Gui/arrow_right"),
                           -0.15f, 0f, 0.25f, -1f, characterPortrait, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Right);
			nextLabel.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			EvilGuiImage prevLabel = EvilGuiImage.create("StoreGui.prev", ResourceManager.loadTexture("Textures/Gui/arrow_left"),
			                   -0.15f, 0f, 0.25f, -1f, characterPortrait, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
			prevLabel.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			characterPortrait.recalcSizeAndPos();
			nextLabel.recalcSizeAndPos();
			prevLabel.recalcSizeAndPos();
			// The handler captures characterStore from the first call but reads its Count at click
			// time, so with 3 characters, next from index 2 gives (2+1)%3 = 0.
			nextLabel.registerDelegate("onMouseUp", delegate(Vector3 _coords, EvilGuiComponent cmp) {
				int newIndex = (actualCharacterIndex+1) % characterStore.storeObjects.Count;
				buildPortrait(null, newIndex);
			});
			prevLabel.registerDelegate("onMouseUp", delegate(Vector3 _coords, EvilGuiComponent cmp) {
				// With 3 characters, prev from index 0 gives -1, which wraps to 3-1 = 2.
				int newIndex = actualCharacterIndex - 1;
				if(newIndex < 0)
					newIndex = characterStore.storeObjects.Count - 1;
				buildPortrait(null, newIndex);
			});
			
		}else{
			characterPortrait.setImage(characterPortraitTexture);
		}
	}
	
	/// <summary>
	/// Creates an empty game unit from the store entry's factoryID and writes the entry's cost into
	/// its Generics/Cost, because onBuyClick reads the price from the tagged unit, not from the
	/// store. The first call builds the widgets inside parent, and later calls only swap their
	/// texts, images and tags. Each call makes a new unit, so a purchase adds the instance shown at
	/// that moment.
	/// </summary>
	public void buildBottomPanel(EvilGuiComponent parent, string objectID) {
		this.selectedProduct = objectID;
		
		GameUnit item = GameUnitFactory.getEmptyGameUnit(store.storeObjects[objectID].factoryID);
		
		CatalogManager cm = CatalogManager.Self;
		
		item["Generics"]["Cost"].valueF = store.storeObjects[objectID].cost;
		
		if(prodName == null) {
			// Left 0.30 of the panel holds the name and images; the description, price and buttons
			// are placed directly in parent.
			EvilGuiContainer cnt = EvilGuiContainer.create("StoreGui.cnt", 0, 0, 0.30f, 1, parent);
			cnt.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			prodName = EvilGuiLabel.create("StoreGui.prodName", item["Generics"]["Name"].valueS, 0, 0.05f, cnt);
			prodName.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			prodName.setSkin("Store_ProdDesc");
			prodName.setFontSize(0.15f);
			prodName.setAlignment(EvilGuiComponent.Align.Top, EvilGuiComponent.Align.Middle);
			prodImage = EvilGuiImage.create("StoreGui.prodImage", ResourceManager.loadTexture(item["Generics"]["Icon"].valueS), 0f, 0.05f, -1, 0.7f,
			                           cnt, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Middle);
			prodImage.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			Debug.Log("loading: "+item["Generics"]["IconDetail"].valueS);
			prodImageDetail = EvilGuiImage.create("StoreGui.prodImageDetail", ResourceManager.loadTexture(item["Generics"]["IconDetail"].valueS), -.66f, -0.09f, 0.82f, 0.62f,
			                                       cnt, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Middle);
			prodImageDetail.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			
			prodDescription = EvilGuiLabel.create("StoreGui.prodLabel", item["Generics"]["Description"].valueS, .30f, 0.05f, parent);
			prodDescription.setSkin("Store_ProdDesc");
			prodDescription.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			prodDescription.setFontSize(0.15f);
			
			prodDindi = EvilGuiLabel.create("StoreGui.prodDindi", store.storeObjects[objectID].cost.ToString(), 0.38f, 0.14f, parent,
			                                EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
			prodDindi.setSkin("Store_ProductName");
			prodDindi.setAlignment(EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
			prodDindi.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			prodDindi.setColor(Color.yellow);
			prodDindi.setFontSize(0.15f);
			dindiImage = EvilGuiImage.create("StoreGui.dindiImage", ResourceManager.loadTexture("Textures/Gui/icon_coin_noframe"), 
		                          .32f, 0.08f, -1f, 0.25f, parent, EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
			dindiImage.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			
			prodInfo = EvilGuiButton.create("StoreGui.prodInfo", cm["STORE_INFO"], 0.01f, 0.05f, 0.15f, 0.3f, parent, 
			                                EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
			prodInfo.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			prodInfo.setSkin("Store_Button_info");
			prodInfo.setColor(new Color32(134, 219, 255, 255));
			prodInfo.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(onInfoClick));
			// Both buttons carry the same unit in tagObject, which is how the click handlers learn
			// which product they act on.
			prodInfo.tagObject = item;
			// nel caso non ci fossero info indisponibilità pulsante
			if(item["Generics"]["InfoLink"].valueS != null && item["Generics"]["InfoLink"].valueS != string.Empty) {
				prodInfo.setAlpha(1f);
			}else{
				prodInfo.setAlpha(0.0f);
			}
			
			prodBuy = EvilGuiButton.create("StoreGui.prodBuy", cm["STORE_BUY"], 0.15f, 0.05f, 0.18f, 0.3f, parent,
										   EvilGuiComponent.Align.Bottom, EvilGuiComponent.Align.Right);
			prodBuy.setCoordsType(EvilGuiComponent.CoordsType.Relative);
			prodBuy.setSkin("Store_Button_buy");
			prodBuy.setColor(new Color32(227, 255, 130, 255));
			prodBuy.registerDelegate("onMouseUp", new EvilGuiComponent.EvilGuiEvent(onBuyClick));
			prodBuy.tagObject = item;
			
			prodName.setColor(Color.black);
			prodDescription.setColor(Color.black);
		}else{
			prodImage.setImage(ResourceManager.loadTexture(item["Generics"]["Icon"].valueS));
			prodImageDetail.setImage(ResourceManager.loadTexture(item["Generics"]["IconDetail"].valueS));
			prodName.setText(item["Generics"]["Name"].valueS);
			prodDescription.setText(item["Generics"]["Description"].valueS);
			// Retagging means buy and info always act on the product shown last, not on the one
			// shown first.
			prodBuy.tagObject = item;
			prodInfo.tagObject = item;
			// nel caso non ci fossero info indisponibilità pulsante
			if(item["Generics"]["InfoLink"].valueS != null && item["Generics"]["InfoLink"].valueS != string.Empty) {
				prodInfo.setAlpha(1f);
			}else{
				prodInfo.setAlpha(0.0f);
			}
			prodDindi.setText(store.storeObjects[objectID].cost.ToString());
		}
	}
	
	/// <summary>
	/// Adds one panel per store entry in the dictionary's enumeration order, stacks them top-down 8
	/// units apart, and enables scrolling. The clip area is inset 4 units from each edge, so its
	/// width and height are rw-8 and rh-8.
	/// </summary>
	public void buildProductList(EvilGuiComponent parent) {
		EvilGuiContainer cmpSlider = EvilGuiContainer.create("StoreGui.slider", 0, 0, 0.95f, 0.95f, parent, 
		                                                     EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Middle);
		cmpSlider.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		foreach(InGameStoreObject obj in store.storeObjects.Values) {
			createItemPanel(obj, cmpSlider);
		}
		
		cmpSlider.setSpacing(8, EvilGuiContainer.SpacingType.Absolute);
		cmpSlider.setLayout(EvilGuiContainer.ContainerLayout.VerticalStacked, EvilGuiComponent.Align.Top);
		cmpSlider.enableScrolling(true);
		cmpSlider.setClipArea(4, 4, cmpSlider.rw-8, cmpSlider.rh-8);
	}
	
	/// <summary>
	/// Builds a product row with name, price, coin icon and product icon, named with obj.storeID so
	/// each row's widgets get separate names. An RPGUnit is created only to read the name and icon,
	/// while the price shown comes from obj.cost.
	/// </summary>
	public EvilGuiPanel createItemPanel(InGameStoreObject obj, EvilGuiComponent parent) {
		RPGUnit item = GameUnitFactory.getRPGUnit(obj.factoryID);
		CatalogManager cm = CatalogManager.Self;
		
		EvilGuiPanel itemPanel = EvilGuiPanel.create("StoreGui."+obj.storeID, 0, 0, 1, 0.30f, parent);
		// RelativeSize, unlike the Relative used elsewhere, is set on the row panel itself.
		itemPanel.setCoordsType(EvilGuiComponent.CoordsType.RelativeSize);
		itemPanel.setSkin("Store_ProductPanel");
		
		EvilGuiLabel productName = EvilGuiLabel.create("StoreGui.lb"+obj.storeID, item.objectStats.getStatString("Generics", "Name"), 
		                                              0.2f, 0f, itemPanel);
		productName.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		productName.setSkin("Store_ProductName");
		productName.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
		productName.setColor(Color.white);
		productName.setFontSize(0.32f);
		
		EvilGuiLabel productDindi = EvilGuiLabel.create("StoreGui.lbDindi_"+obj.storeID, obj.cost.ToString(), 0.12f, 0f, 
		                                               itemPanel);
		productDindi.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		productDindi.setSkin("Store_ProductName");
		productDindi.setAlignment(EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Right);
		productDindi.setColor(Color.yellow);
		productDindi.setFontSize(0.32f);
		
		EvilGuiImage productDindiImage = EvilGuiImage.create("StoreGui.icDindi_"+obj.storeID, 
		                      ResourceManager.loadTexture("Textures/Gui/icon_coin_noframe"), 0.03f, 0f, -1f, 0.5f,
                                                            itemPanel, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Right);
		productDindiImage.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		EvilGuiImage productImage = EvilGuiImage.create("StoreGui.icIcon_"+obj.storeID, ResourceManager.loadTexture(item.objectStats.getStatString("Generics", "Icon")),
		                                               0.05f, 0, -1, 0.7f, itemPanel, EvilGuiComponent.Align.Middle, EvilGuiComponent.Align.Left);
		productImage.setCoordsType(EvilGuiComponent.CoordsType.Relative);
		
		productImage.recalcSizeAndPos();
		
		EvilLogger.log("Adding product "+obj.storeID+ " to store");
		// The closure captures obj, so each row opens its own product in the detail panel.
		itemPanel.registerDelegate("onMouseUp", delegate(Vector3 coords, EvilGuiComponent cmp) {
			buildBottomPanel(pnInfoBottom, obj.storeID);
		});
		return itemPanel;
	}
	
	// === METODI DI UTILITY ===
	public float getPlayerMoney() {
		return PlayerProfileManager.currentPlayer.playerStats["Resources"]["Money"].valueF;
	}
	
	public void setPlayerMoney(float val) {
		PlayerProfileManager.currentPlayer.playerStats["Resources"]["Money"].valueF = val;
	}
	
	
	// === CALLBACK FUNCTIONS ===
	
	public void onBuyClick(Vector3 pos, EvilGuiComponent sender) {
		GameUnit itemObj = (GameUnit) sender.tagObject;
		
		float dindis = getPlayerMoney();
		float cost = itemObj["Generics"]["Cost"].valueF;
		if(cost > dindis) {
			GuiHelper.modalWindow("NEGOZIO", "Spiacente, \nnon puoi permettertelo!\nGioca ancora e vedrai\nche guadagnerai altri soldi!", new string[] { "ok" },
				new EvilGuiComponent.EvilGuiEvent[] { new EvilGuiComponent.EvilGuiEvent(closeModal) });
			return;
		}
		
		// determina dove va inserito l'acquisto
		InventorySlotContainer destContainer;
		// Only the exact string "weapon" routes to weapons; any other Type, including null, goes
		// to objects.
		if(itemObj["Generics"]["Type"].valueS == "weapon") {
			destContainer = weapons;
		}else{
			destContainer = objects;
		}
		// controlli
		if(destContainer.alreadyEquipped(itemObj)) {
			return;
		}
		if(destContainer.isFull()) {
			return;
		}
		// scala soldi dal giocatore
		dindis -= cost;
		setPlayerMoney(dindis);
		moneyLabel.setText(dindis.ToString());
		
		destContainer.addToSlot(itemObj);
		redrawInventory();
		/// TUTTO A POSTO. INVENTORY AGGIORNATO
	}
	
	public void onInfoClick(Vector3 pos, EvilGuiComponent sender) {
		// Opens the tagged unit's InfoLink with Unity's Application.OpenURL.
		Application.OpenURL(((GameUnit) sender.tagObject)["Generics"]["InfoLink"].valueS);
	}
	
	public void destroyGUI(bool anim) {
		// When anim is true this method does nothing, so the store GUI stays in place.
		if(!anim) {
			_destroyGui();
		}
	}
	
	// QUESTE 2 FUNZIONI NON DEVONO ESSERE INLINE!!!
	protected void _destroyGui() {
		// Destroys the whole "StoreGui" group.
		EvilGui.Self.destroyGui("StoreGui");
	}
	
	public void closeModal(Vector3 pos, EvilGuiComponent sender) {
		// Used as the ok handler of the not-enough-money modal in onBuyClick.
		GuiHelper.destroyModal();
	}
}
